/*
 * Makes its button open a store link. A link cached in PlayerPrefs under "link_store" is opened
 * directly. Otherwise the XML is fetched with WWW, the link_store text is read from the second
 * child of the document's last node, and it is saved and opened only if it parses as an absolute
 * http or https URI.
 */
using UnityEngine;
using System.Collections;
using System.Xml;

public class Moregame : MonoBehaviour {
	void Start(){
        GetComponent<UnityEngine.UI.Button>().onClick.AddListener(() => ButtonMoreGameClick());
	}

    void ButtonMoreGameClick(){
		if(PlayerPrefs.GetString("link_store") == string.Empty){
			StartCoroutine(LoadAPI());
		}else {
			Application.OpenURL(PlayerPrefs.GetString("link_store"));
		}
	}

	IEnumerator LoadAPI(){
		string link = "http://api.studio.example/service/game/YOUR_GAME_ID";
		WWW www = new WWW(link);
		yield return www;
		// On a network error nothing is saved, so the next click fetches again.
		if(www.error == null){
			XmlDocument _doc = new XmlDocument();
			_doc.XmlResolver = null;
			_doc.LoadXml(www.text);
			XmlNodeList list = _doc.LastChild.ChildNodes;
			// Expects the last node to have at least two children.
			XmlNode dataNode = list[ 1 ];
			System.Uri store;
			// A rejected link is neither saved nor opened, so later clicks retry the request.
			if(!System.Uri.TryCreate(dataNode.SelectSingleNode("link_store").InnerText, System.UriKind.Absolute, out store) || (store.Scheme != "https" && store.Scheme != "http")){
				yield break;
			}
			PlayerPrefs.SetString("link_store",dataNode.SelectSingleNode("link_store").InnerText);
			Application.OpenURL(PlayerPrefs.GetString("link_store"));
		}
	}
}
