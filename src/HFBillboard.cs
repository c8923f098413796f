/*
 * Each LateUpdate pins the object to its parent's origin and turns its forward axis opposite the
 * game camera's forward, using the camera's up.
 */
using UnityEngine;

public class HFBillboard : MonoBehaviour
{
	private void LateUpdate()
	{
		//카메라에 따라 돌아가는 빌보드 입니다.
		transform.localPosition = Vector3.zero;

		if (UnitControlManager.Instance.gameCamera != null)
		{
			transform.LookAt(
				transform.position
					+ UnitControlManager.Instance.gameCamera.transform.rotation
					* Vector3.back,
				UnitControlManager.Instance.gameCamera.transform.rotation
					* Vector3.up);
		}
	}
}
