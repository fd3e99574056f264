using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Описание текущей сцены
/// </summary>
public enum MenuState : byte {
	MAIN,
	SETTINGS,
	GAME,
	GAME_OVER,
	SHOP,
	SCREENSHOOT,
	/// <summary>
	/// The state that lets taps skip the bonus animation.
	/// </summary>
	OPEN_BONUS,
	NEW_SKIN
}
