/*
 * Tumbles this object about X and Y at rates re-rolled each frame between half and full rotateX
 * and rotateY. It also spins its first child about Z at the fixed rate rotateZ, so the object
 * needs at least one child.
 */
using UnityEngine;

public class MoveUFO : MonoBehaviour {

	private Transform childTransform;
	private Transform target;

	[SerializeField]
	private float rotateZ = 1.0f;
	[SerializeField]
	private float rotateX = 1.0f;
	[SerializeField]
	private float rotateY = 10.0f;

	private Vector3 rotateTarget = Vector3.zero;
	private Vector3 rotateChild = Vector3.zero;

	// Use this for initialization
	void Start () 
	{
		target = transform;
		childTransform = target.GetChild(0);
		// Starting from the current angles keeps the placed pose instead of snapping to zero.
		rotateTarget = target.rotation.eulerAngles;
		rotateChild = childTransform.localRotation.eulerAngles;
	}// end Start
	
	// Update is called once per frame
	void Update () 
	{
		float spinX = Random.Range(0.5f * rotateX, rotateX);
		float spinY = Random.Range(0.5f * rotateY, rotateY);
		float spinZ = rotateZ * Time.deltaTime;

		rotateTarget += new Vector3(spinX * Time.deltaTime, spinY * Time.deltaTime, 0.0f);

		target.rotation = Quaternion.Euler(rotateTarget);

		rotateChild += new Vector3(0.0f, 0.0f, spinZ);

		childTransform.localRotation = Quaternion.Euler(rotateChild);
	}// end Update
}
