/*
 * Moves itself under "Panel" and, for each information entry with id 2 whose number exceeds the
 * one stored under "info_id_2", downloads that entry's image into ui2DSprite.
 */
using UnityEngine;
using System.Collections;

public class HomeInformation : MonoBehaviour {

	public UI2DSprite ui2DSprite;

	private string img_url = Environment.HTML_RESOURCE_URL + "/information/";

	void Start () {
		transform.parent 	= GameObject.Find("Panel").transform;

		foreach(var data in LoadDataBase<HomeData>.Instance.infoNoDataList){
			if(data.id==2){

				string plefs = "info_id_"+data.id;
				if(data.no>PlayerPrefs.GetInt(plefs,0)){
					
					string url = img_url+"info_"+data.no+".png";
					StartCoroutine (LoadSprite (url,
						(Sprite sprite) =>
						{
							ui2DSprite.sprite2D = sprite;
						}
					));
				}

			}
		}
	}


	/// <summary>
	/// Waits for the download, then builds a sprite centred on the whole texture and hands it to
	/// callback; on an error the callback is not called.
	/// </summary>
	IEnumerator LoadSprite(string url, System.Action<Sprite> callback)
	{
		WWW www = new WWW(url);
	
		yield return www;

		if (www.error != null)
		{
		}
		else
		{
			Texture2D tex = www.texture;
			callback(Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)));
		}
		www.Dispose();
	}

}
