/*
 * On click, plays the OK sound and tells Nut to pause.
 */
using UnityEngine;

public class MenuButton : MonoBehaviour {

		public GameObject Nut;

		void OnMouseDown () {
				App.Sound.PlaySE("OK",-1,0,false);
				Nut.SendMessage("SetPauseStatus");
		}
}
