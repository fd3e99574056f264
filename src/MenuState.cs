using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Описание текущей сцены
/// </summary>
public enum MenuState : byte {
	/// <summary>
	/// OPEN_BONUS is the state that lets taps skip the bonus animation.
	/// </summary>
	MAIN,
	SETTINGS,
	GAME,
	GAME_OVER,
	SHOP,
	SCREENSHOOT,
	OPEN_BONUS,
	NEW_SKIN
}
