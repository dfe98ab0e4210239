using UnityEngine;

/// <summary>
/// Marks the special ads page.
/// </summary>
public class _SpecialAds : MonoBehaviour {
}
