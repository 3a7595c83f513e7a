/*
 * Plays a voice message when tapped. OnClick downloads smsData plus ".mp3" through DownManager
 * into "/url/stage", taken from the SmsDataItem given to Init, so Init must run first.
 * OnDownOneComplete loads that file from Application.persistentDataPath in a coroutine and plays
 * it through SoundManager. It then swaps image_ShengYin for the FX_ShengYin animation for the
 * clip's length before switching back.
 */
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Collections;
using UnityEngine.UI;

public class Pfb_SmsVoice : MonoBehaviour {

	public Image image_Voice;
	public Image image_HeadIcon;
	public Image image_ShengYin;
	public Animator FX_ShengYin;
	public Sprite[] sprite;

	private SmsDataItem curSmsDataItem;
	private DownFile downSoundFile;
	private bool isPlayGirlSound = false;

	/// <summary>
	/// Ids other than 0, 1 and 2 leave the head icon unchanged.
	/// </summary>
	public void InitHeadIcon(int girlId){
		if(girlId == 0){
			image_HeadIcon.sprite = sprite[0];
		}
		if(girlId == 1){
			image_HeadIcon.sprite = sprite[1];
		}
		if(girlId == 2){
			image_HeadIcon.sprite = sprite[2];
		}
	}

	public void Init (SmsDataItem smsDataItem) {
		curSmsDataItem= smsDataItem;
		image_ShengYin.gameObject.SetActive (true);
		FX_ShengYin.gameObject.SetActive (false);
	}

	public void OnClick () {
		Debug.Log("语音名称:"+curSmsDataItem.smsData);
		DownLoadSound ();
	}

	private void DownLoadSound() {
		downSoundFile = new DownFile ();
		downSoundFile.downIndex = 0;
		downSoundFile.downUrl = Config.downLoadURL;
		//文件存储目录
		downSoundFile.downFolder = "/"+curSmsDataItem.url+"/"+curSmsDataItem.stage;
		//文件存储名字
		downSoundFile.downFileName =curSmsDataItem.smsData+".mp3";
		DownManager.instance.InitDown(downSoundFile.downUrl, downSoundFile.downFolder, downSoundFile.downFileName, OnDown, OnDownOneComplete,false);
	}

	private void OnDown(String _s, float _f) {
	}

	private void OnDownOneComplete() {
		string _savePath = string.Empty;
		// Rebuilt from the same downFolder and downFileName that were passed to InitDown.
		_savePath = Application.persistentDataPath + downSoundFile.downFolder + "/" + downSoundFile.downFileName;
		StartCoroutine(LoadSound (_savePath));
	}

	IEnumerator LoadSound(string _savePath) {
		Debug.Log("LoadSound "+_savePath);
		WWW www = new WWW ("file://"+_savePath);
		// Yields one frame per check until the load finishes.
		while (!www.isDone) {
			yield return 0;
		}
		// On a load error the icons stay as they are and nothing plays.
		if (www.error != null) {
			www.Dispose ();
			yield break;
		}
		SoundManager.instance.PlayDownSound (www.GetAudioClip());
		//获取播放语音的长度
		float voiceLength = www.GetAudioClip().length;
		www.Dispose ();
		image_ShengYin.gameObject.SetActive (false);
		FX_ShengYin.gameObject.SetActive (true);
		FX_ShengYin.Rebind (); 
		StartCoroutine(ShowShengYin(voiceLength));
		isPlayGirlSound = true;
	}

	private IEnumerator ShowShengYin(float length){
		yield return new WaitForSeconds(length);
		image_ShengYin.gameObject.SetActive (true);
		FX_ShengYin.gameObject.SetActive (false);
	}
}
