/*
 * Component whose only method, Start, is empty, so it adds no behaviour.
 */
using UnityEngine;

public class UI_AchievementPanel : MonoBehaviour {

	void Start () {
	
	}
}
