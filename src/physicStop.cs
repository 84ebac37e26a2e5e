/*
 * Freezes this rigidbody while GameData.isStop is set and restores its velocities when it clears;
 * hasSave makes each transition run only once.
 */
using UnityEngine;

public class physicStop : MonoBehaviour
{
	Vector3 saveVelocity;
	Vector3 saveAngleVelocity;
	bool hasSave;
	// Use this for initialization
	void Start()
	{
	
	}
	
	// Update is called once per frame
	void Update()
	{
		if (GameData.isStop&&!hasSave)
		{
		
			hasSave=true;
			// Velocities are saved before the body goes kinematic so they can be put back on
			// resume.
			saveVelocity=rigidbody.velocity;

			saveAngleVelocity=rigidbody.angularVelocity;
			rigidbody.isKinematic=true;
			Debug.Log("dsfsdfd");
		}
		if(!GameData.isStop&&hasSave)
		{
			rigidbody.isKinematic=false;
			hasSave=false;
			// Restored after isKinematic is cleared so the body moves under physics again.
			rigidbody.velocity=saveVelocity;
			rigidbody.angularVelocity=saveAngleVelocity;
		}
	}
	void FixUpdate()
	{
		
	}
}
