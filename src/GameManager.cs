/*
 * Keeps the scene build index that SetNextScene was last given, and the one before it.
 */
using UnityEngine;

public static class GameManager {
	public static int currentScene = 0;
	public static int previousScene;

	public static void SetNextScene(int sceneBuildIndex) {
		previousScene = currentScene;
		currentScene = sceneBuildIndex;
	}
}
