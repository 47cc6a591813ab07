/*
 * Sends its own object name to any collider entering its trigger.
 */
using UnityEngine;

namespace ZenmeVan{
	public class BBSendPosTrigger : MonoBehaviour
	{

		void OnTriggerEnter(Collider other) {
			other.SendMessage ("gotCollisionOnPosIdentifier", gameObject.name, SendMessageOptions.DontRequireReceiver);
		}


	}
}
