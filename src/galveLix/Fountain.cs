/*
 * Component whose per-frame update is empty, so it does nothing.
 */
using UnityEngine;

namespace galveLix
{
	public class Fountain : MonoBehaviour {

		public void Update () {
			
		}
	}
}
