using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Possible color states: two themes, stored as a byte.
/// </summary>
public enum ColorState : byte {
	SUN,
	MOON,
}
