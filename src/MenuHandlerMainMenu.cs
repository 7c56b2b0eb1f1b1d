/*
 * Scene singleton holding the main menu's unlock popup object.
 */
using UnityEngine;

public class MenuHandlerMainMenu : ALRORIOSingleton<MenuHandlerMainMenu> {

	public GameObject unlockMenu;

}
