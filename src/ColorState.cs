using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Summary:
//     Possible colors statements
public enum ColorState : byte {
	/// <summary>
	/// Two colour themes, stored as a byte.
	/// </summary>
	SUN,
	MOON,
}
