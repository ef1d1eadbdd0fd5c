using UnityEngine;

/// <summary>
/// Aims the view: the mouse turns yaw and pitch away from originalRotation.
/// </summary>
public class FPSController : MonoBehaviour
{
	public float sensitivityX = 5.5f;
	public float sensitivityY = 5.5f;
	public Quaternion originalRotation = Quaternion.identity;
	float rotationX;
	float rotationY;

	void Update ()
	{
		rotationX += Input.GetAxis("Mouse X") * sensitivityX;
		rotationY += Input.GetAxis("Mouse Y") * sensitivityY;
		Quaternion yaw = Quaternion.AngleAxis(rotationX, Vector3.up);
		Quaternion pitch = Quaternion.AngleAxis(rotationY, -Vector3.right);
		transform.rotation = originalRotation * yaw * pitch;
	}
}
