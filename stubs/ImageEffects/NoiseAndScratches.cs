// Stand-in for Unity's Standard Assets image effects (UnityStandardAssets.ImageEffects): the noise-and-scratches
// camera effect, a component that is only switched on and off; nothing is rendered.
using UnityEngine;

namespace UnityStandardAssets.ImageEffects
{
	public class NoiseAndScratches : MonoBehaviour
	{
	}
}
