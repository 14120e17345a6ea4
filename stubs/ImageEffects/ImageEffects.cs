// Stand-in for the image effects of Unity's Standard Assets (Image Effects package) that the game switches on and off:
// SunShafts, FastBloom and DepthOfFieldScatter. Nothing is drawn; each is a component with `enabled`.

using UnityEngine;

public class SunShafts : MonoBehaviour
{
}

public class FastBloom : MonoBehaviour
{
}

public class DepthOfFieldScatter : MonoBehaviour
{
}
