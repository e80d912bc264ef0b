using UnityEngine;

public class MoveSpaceShip : MonoBehaviour {

	private Transform target;
	// задает угол шага вращения относительно ось X объекта
	[SerializeField]
	private float rotateX = 1.0f;
	// задает угол шага вращения относительно ось Y объекта
	[SerializeField]
	private float rotateY = 45.0f;
	// Use this for initialization
	void Start () 
	{
		target = transform;
	}// end Start
	
	// Update is called once per frame
	void Update () 
	{
		// The speeds are degrees per second; scaling by deltaTime keeps the spin independent of
		// frame rate.
		float spinX = rotateX * Time.deltaTime;
		float spinY = rotateY * Time.deltaTime;
		// поворот объекта вокруг своей оси Y
		target.Rotate(Vector3.up, spinY, Space.Self);
		// поворот объекта вокруг своей оси X
		target.Rotate(Vector3.right, spinX, Space.Self);
	}// end Update
}
