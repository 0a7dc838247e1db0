using UnityEngine;
 #if UNITY_ANDROID
using Com.Google.Android.Gms.Common.Api;
using Com.Google.Android.Gms.Games.Stats;
#endif
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class LobbySettings : MonoBehaviour
{
	public bool isAi = false;
	GameObject panel;

	void Start(){
		panel = gameObject.transform.GetChild(0).gameObject;
		if(GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng"){
			GameObject.Find("Rus").GetComponent<Image>().color = Color.white;
			GameObject.Find("Rus").transform.GetChild(0).GetComponent<Image>().enabled = false;
			GameObject.Find("Eng").GetComponent<Image>().color = Color.grey;
			GameObject.Find("Eng").transform.GetChild(0).GetComponent<Image>().enabled = true;
		}else if(GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus"){
			GameObject.Find("Rus").GetComponent<Image>().color = Color.grey;
			GameObject.Find("Rus").transform.GetChild(0).GetComponent<Image>().enabled = true;
			GameObject.Find("Eng").GetComponent<Image>().color = Color.white;
			GameObject.Find("Eng").transform.GetChild(0).GetComponent<Image>().enabled = false;
		}
	}

	public void SetLabels(){
		if(GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Eng"){
			panel.transform.GetChild(0).GetComponent<Text>().text = "S E T T I N G S";
			panel.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = "Music";
			panel.transform.GetChild(1).transform.GetChild(3).GetComponent<Text>().text = "Language";
			panel.transform.GetChild(1).transform.GetChild(4).GetComponent<Text>().text = "Camera sensitivity";
			panel.transform.GetChild(1).transform.GetChild(5).transform.GetChild(0).GetComponent<Text>().text = "Confirm";
		}else if(GameObject.Find("GameController").GetComponent<GlobalDataSaving>().ShowLang() == "Rus"){
			panel.transform.GetChild(0).GetComponent<Text>().text = "Н А С Т Р О Й К И";
			panel.transform.GetChild(1).transform.GetChild(0).GetComponent<Text>().text = "Музыка";
			panel.transform.GetChild(1).transform.GetChild(3).GetComponent<Text>().text = "Язык";
			panel.transform.GetChild(1).transform.GetChild(4).GetComponent<Text>().text = "Чувствительность камеры";
			panel.transform.GetChild(1).transform.GetChild(5).transform.GetChild(0).GetComponent<Text>().text = "Подтвердить";
		}
	}

	public void ChooseEng(){
		GameObject.Find("Rus").GetComponent<Image>().color = Color.white;
		GameObject.Find("Rus").transform.GetChild(0).GetComponent<Image>().enabled = false;
		GameObject.Find("Eng").GetComponent<Image>().color = Color.grey;
		GameObject.Find("Eng").transform.GetChild(0).GetComponent<Image>().enabled = true;
	}
	public void ChooseRus(){
		GameObject.Find("Rus").GetComponent<Image>().color = Color.grey;
		GameObject.Find("Rus").transform.GetChild(0).GetComponent<Image>().enabled = true;
		GameObject.Find("Eng").GetComponent<Image>().color = Color.white;
		GameObject.Find("Eng").transform.GetChild(0).GetComponent<Image>().enabled = false;
	}

	public void Confirm(){
		if(GameObject.Find("Mus").transform.GetChild(0).GetComponent<Toggle>().isOn)
			{
			GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMusic(1f); //music on
		}else{
			GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveMusic(0f); //music off
		}
		GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveSensivity(GameObject.Find("CamSens").transform.GetChild(0).gameObject.GetComponent<Slider>().value);
		if(GameObject.Find("Eng").GetComponent<Image>().color == Color.grey){
			GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveLang("Eng");
		}
		if(GameObject.Find("Rus").GetComponent<Image>().color == Color.grey){
			GameObject.Find("GameController").GetComponent<GlobalDataSaving>().SaveLang("Rus");
		}
	}
}
