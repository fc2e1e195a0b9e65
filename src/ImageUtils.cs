/*
 * On every enable, passes this object's Image and imageName to the Lua function
 * SetLanguageSpriteByName in ResCtrl.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageUtils: MonoBehaviour{
	public string imageName; 
	// Use this for initialization
	void Start () {

	}

	void OnEnable(){
		Image image = (Image)transform.GetComponent(typeof(Image));
		LuaFramework.Util.CallMethod("ResCtrl", "SetLanguageSpriteByName",new object[]{image, imageName});
	}

}
