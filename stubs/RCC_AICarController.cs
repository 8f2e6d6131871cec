// Stand-in for Realistic Car Controller's AI component: the garage only turns it off on the cars it shows.
using UnityEngine;

/// <summary>
/// Empty: unlike the package's AI controller, this never drives a car.
/// </summary>
public class RCC_AICarController : MonoBehaviour { }
