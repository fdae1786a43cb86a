/*
 * Destroys its own object two seconds after the object tagged "archer" comes within 5 units.
 */
using UnityEngine;

public class GemsParentDelete : MonoBehaviour
{
		private  GameObject archer;

	void Start ()
	{
				archer = GameObject.FindGameObjectWithTag ("archer");

	}
	

	void Update ()
	{

				if (Vector3.Distance(transform.position, archer.transform.position) < 5)
						Destroy(gameObject, 2);
		
	}	
}
