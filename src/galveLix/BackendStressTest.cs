/*
 * Loads the backend by sending score posts from a coroutine that Start launches, one request every
 * 0.05 seconds. getData repeats a score fetch for an id list in the same paced way.
 */
using UnityEngine;
using System.Collections;

namespace galveLix {
	public class BackendStressTest : MonoBehaviour {
		//==============================================================================
		// INITIALIZE
		//==============================================================================
		private IEnumerator insertData(int idStart, int count) {
			Console.trace("BackendStressTest::insertData(): " + count);
			for(int i = 0; i < count; i++) {
				// Ids run on from idStart as strings: with 57500 they are "57500", "57501", and so
				// on. All score values are sent as zero.
				RequestService.instance.sendPostScore((idStart + i).ToString(), 0, 0, 0, 0);
				yield return new WaitForSeconds(0.05f);
			}
		}
		
		private IEnumerator getData(string[] ids, int count) {
			Console.trace("BackendStressTest::getData()");
			for(int i = 0; i < count; i++) {
				RequestService.instance.sendGetScore(ids, null);
				yield return new WaitForSeconds(0.05f);
			}
		}
		
		//==============================================================================
		// OVERRIDED METHODS
		//==============================================================================
		public void Start() {
			// At 0.05 s per request, 100000 inserts take at least about 5000 seconds (over 83
			// minutes) of play time.
			StartCoroutine(insertData(57500, 100000));
		}
	}
}
