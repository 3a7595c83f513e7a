/*
 * Builds a horizontal row of choice-text prefabs from a string array, widening the background
 * image to fit them. Each entry gets its index and the shared click callback. Closing either runs
 * the supplied callback or hides the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class Panel_ChooseText : MonoBehaviour
{
	public GameObject pfb_chooseText;

	public Image image_TextBg;
	public Transform tf_addPfb;

	private Pfb_ChooseText[] _pfbChooseText;

	public delegate void OnClose();
	public OnClose onClose;

	private const int TEXT_X = 10;
	private const int TEXT_W = 260;


	void Start()
	{

	}

	void Update()
	{

	}

	public void Init(string[] _data, Pfb_ChooseText.OnClick _onClick = null, OnClose _onClose = null)
	{
		// Destroy takes effect at the end of the frame, so the old children are still counted
		// while this loop indexes them.
		ClearPfb();

		onClose = _onClose;

		//计算 背景图宽
		RectTransform rt = image_TextBg.GetComponent<RectTransform>();
		// Each entry takes its text width plus a 10-unit gap; three entries give 10 + 3 × 270 =
		// 820.
		var w = TEXT_X + _data.Length*(TEXT_W+10);
		var h = rt.sizeDelta.y;
		rt.sizeDelta = new Vector2(w,h);

		_pfbChooseText = new Pfb_ChooseText[_data.Length];
		for(var i=0;i<_data.Length;i++)
		{
			GameObject go = GameObject.Instantiate(pfb_chooseText);
			ToolFunc.AddChild(go.transform, tf_addPfb);
			_pfbChooseText[i] = go.GetComponent<Pfb_ChooseText>();
			// The index lets the click callback tell which option was chosen.
			_pfbChooseText[i].SetText(_data[i], i, _onClick);
		}
	}

	public void ClearPfb()
	{
		for(int i = 0; i < tf_addPfb.transform.childCount; i++)
		{            
			GameObject obj = tf_addPfb.transform.GetChild(i).gameObject;
			GameObject.Destroy(obj);
		}
	}

	public void OnClick_Close()
	{
		Debug.Log("Panel_ChooseText OnClick_Close "+(onClose != null));
		// When a close callback is set, the panel is not hidden here, so the callback must handle
		// that.
		if (onClose != null)
		{
			onClose();
		} else {
			gameObject.SetActive(false);
		}
	}

}
