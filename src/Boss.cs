/*
 * When HealthComponent sends "Died", releases one pause hold on the director so its clock resumes.
 */
using UnityEngine;

public class Boss : MonoBehaviour 
{
	
	void Start () 
	{
		
	}
	
	void Update ()
	{
		
	}

	void Died()
	{
		MrDirectorMan.MrMan.Unpause();
	}
}
