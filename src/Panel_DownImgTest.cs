/*
 * Downloads a generated list of PNG images into the streaming-assets folder one at a time,
 * resuming partly written files. OnClick_Down builds the list, binds onDownComplete to
 * HPonDownComplete and starts the first entry. Each finished, skipped or failed entry calls
 * onDownComplete, which advances downIndex and starts the next one. FPointDown writes into a
 * ".tmp" file beside the target, one 8192-byte chunk per frame, and reports progress through
 * downInfo, f_down and onDown. DownComplete then renames the temp file. The fields downIndex,
 * savePath, fs and ns hold the state of one download at a time.
 */
using UnityEngine;
using System.Collections;
using System.IO;
using System;
using System.Collections.Generic;
using System.Net;

public class Panel_DownImgTest : MonoBehaviour 
{
	//下载完成
	public delegate void OnDownComplete();
	public OnDownComplete onDownComplete;
	//下载进度条
	public delegate void OnDown(string info,float progress);
	public OnDown onDown;

	//待下载的文件列表
	public List<DownFile> downFileList;
	int downIndex;//当前正在下载的索引
	int downMaxIndex;//最大可下载值

	//下载文件的路径
	private string saveFolder = string.Empty;
	private string savePath = string.Empty;

	public string downInfo;//下载信息：如：已下载、正在下载、下载失败等等一系列信息
	public static float f_down;//下载进度
	private string _fileName = string.Empty;//文件名称

	private FileStream fs;//文件流
	private Stream ns;//接收远程服务器跟终端的接口数据流

	void Start()
	{

	}
	void Update()
	{

	}

	public void HPonDownComplete ()
	{
		// Marks the current entry and advances; the next entry is downloaded only when its file
		// does not exist yet, else it counts as done at once.
		downFileList[downIndex].isDown = true;
		// Once downIndex reaches downFileList.Count nothing more is started, which ends the chain.
		downIndex++;

		if (downIndex < downFileList.Count) 
		{
			saveFolder = Application.streamingAssetsPath + downFileList[downIndex].downFolder;
			savePath = Application.streamingAssetsPath + downFileList[downIndex].downFolder +"/" + downFileList[downIndex].downFileName;
			if (!File.Exists (savePath)) 
			{
				StartCoroutine (FPointDown (string.Empty + downFileList[downIndex].downUrl + downFileList[downIndex].downFolder + "/"+downFileList[downIndex].downFileName, saveFolder, savePath));
			} 
			else if (onDownComplete != null)
			{
				// An existing file counts as done at once, so a run of existing files recurses
				// through HPonDownComplete without yielding.
				onDownComplete ();
			}
		}
	}

	public void OnClick_Down()
	{
		onDownComplete = new OnDownComplete(HPonDownComplete);

		string folderIndex = string.Empty;
		string url = "http://images.example/pirate/resource/image/planets";
		string folderPrefix = "/planet";

		downFileList = new List<DownFile> ();
		downIndex = 0;
		downMaxIndex = 0;

		// Builds 99 × 5 × 5 × 2 = 4950 entries. For example, i=3, j=2, n=4, m=1 gives folder
		// "/planet3" and file "3_2_4_1.png", fetched from url + "/planet3/3_2_4_1.png".
		for (int i = 1; i < 100; i++) 
		{
			folderIndex = string.Empty + i;
			for (int j = 1; j < 6; j++) 
			{
				for (int n = 1; n < 6; n++) 
				{
					for (int m = 0; m < 2; m++) 
					{
						DownFile downFile = new DownFile ();
						downFile.downUrl = url;
						downFile.downFolder = folderPrefix+folderIndex;
						downFile.downFileName = string.Empty+folderIndex +"_"+j+"_"+n+"_"+m+".png";

						Debug.Log (string.Empty +downFile.downFileName);
						downFile.isDown = false;

						downMaxIndex++;

						downFileList.Add (downFile);
					}
				}
			}
		}

		// The first entry is checked here; later entries are checked in HPonDownComplete.
		saveFolder = Application.streamingAssetsPath + downFileList[downIndex].downFolder;
		savePath = Application.streamingAssetsPath + downFileList[downIndex].downFolder +"/" + downFileList[downIndex].downFileName;
		if (!File.Exists (savePath)) 
		{
			StartCoroutine (FPointDown (string.Empty + downFileList[downIndex].downUrl + downFileList[downIndex].downFolder + "/"+downFileList[downIndex].downFileName, saveFolder, savePath));
		} 
		else 
		{
			if (onDownComplete != null)
			{
				onDownComplete ();
			}
		}
	}
		
	//断点下载
	IEnumerator FPointDown(string uri, string _folder, string saveFile)
	{

		// The clock time is added as a query string, so the text of each request differs;
		// GetLength is sent the same string.
		uri += "?" + DateTime.Now.ToString();
		HttpWebRequest request;
		long countLength;
		try
		{
			request = WebRequest.Create(uri) as HttpWebRequest;
			countLength = GetLength(uri);
		}
		catch(WebException ex)
		{
			// A failure here still calls onDownComplete, so the chain moves on to the next entry.
			Debug.Log ("FPointDown WebException "+ex);
			if (onDownComplete != null)
			{
				onDownComplete ();
			}
			yield break;
		}
		long lStartPos = 0;

		// The length of an existing ".tmp" file is taken as the number of bytes already received.
		if (File.Exists(saveFile+".tmp"))
		{
			fs = File.OpenWrite(saveFile+".tmp");
			lStartPos = fs.Length;
			// When the temp file already holds countLength bytes or more, no request is sent and
			// the file is finished right away.
			if ( countLength - lStartPos <= 0)
			{
				fs.Close();
				downInfo = "已下载";
				f_down = 1;
				DownComplete(saveFile);
				yield break;
			}
			// OpenWrite starts at position 0, so seeking lStartPos from Current puts new bytes
			// after the existing data.
			fs.Seek(lStartPos, SeekOrigin.Current);
		}
		else
		{
			if(!Directory.Exists(_folder))
				Directory.CreateDirectory(_folder);
			fs = new FileStream(saveFile +".tmp" , FileMode.Create);
		}

		if (lStartPos > 0)
		{
			// The Range header asks the server only for the bytes from lStartPos on.
			request.AddRange((int)lStartPos);
		}

		HttpWebResponse response;
		try
		{
			response = request.GetResponse() as HttpWebResponse;
		}
		catch(WebException ex)
		{
			Debug.Log ("FPointDown WebException "+ex);
			fs.Close();
			if (onDownComplete != null)
			{
				onDownComplete ();
			}
			yield break;
		}
		ns = response.GetResponseStream();

		int len = 8192;
		byte[] nbytes = new byte[len];
		int nReadSize = 0;
		// Read blocks until data arrives; yielding after each chunk spreads the copy over frames.
		nReadSize = ns.Read(nbytes, 0, len);
		while (nReadSize > 0)
		{
			fs.Write(nbytes, 0, nReadSize);
			nReadSize = ns.Read(nbytes, 0, len);
			// Example: with 512000 bytes written out of 1024000, this gives "500kb/1000kb 50%" and
			// f_down 0.5.
			downInfo = "正在下载:"+(fs.Length/1024).ToString()+"kb/"+(countLength/1024).ToString()+"kb "+((int)((double)fs.Length/countLength*100)).ToString()+"%";
			f_down = (float)fs.Length / (float)countLength;

			if (onDown != null)
			{
				onDown (downInfo, f_down);
			}
			Debug.Log ("downInfo "+downInfo+" f_down "+f_down);
			yield return false;
		}

		ns.Close();
		fs.Close();

		DownComplete(saveFile);
	}

	public void DownComplete(string saveFile)
	{
		// The temp file takes the final name only after the stream is closed.
		File.Move (saveFile + ".tmp", saveFile);

		if (onDownComplete != null)
		{
			onDownComplete ();
		}
	}

	private long GetLength(string _fileUrl)
	{
		HttpWebRequest httpRequest = (HttpWebRequest)WebRequest.Create(_fileUrl);
		// A HEAD request returns the headers without the body, so only the size is read.
		httpRequest.Method = "HEAD";
		using (HttpWebResponse resp = (HttpWebResponse)httpRequest.GetResponse())
		{
			return resp.ContentLength;
		}

	}
}
