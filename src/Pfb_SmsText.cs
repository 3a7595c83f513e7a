/*
 * Fills a chat bubble and sizes its background from the text length. Bubbles not marked isPlayer
 * also get a name sprite chosen by girlId 0, 1 or 2; other ids keep the current sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class Pfb_SmsText : MonoBehaviour {

	public Image img_smsBg;
	public Text text_sms;
	public Image image_name;
	public Sprite[] sprite;
	public bool isPlayer;

	private const int SMS_FONT_W = 18;
	private const int SMS_TEXT_MAX_W = 360;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
		
	}

	public void SetSmsText(string _s,	int girlId){
		text_sms.text = _s;
		RectTransform _bgRect = img_smsBg.GetComponent<RectTransform>();
		float _width = 0;
		float _height = 0;
		if (!isPlayer) {
			if(girlId == 0){
				image_name.sprite = sprite[0];
			}
			if(girlId == 1){
				image_name.sprite = sprite[1];
			}
			if(girlId == 2){
				image_name.sprite = sprite[2];
			}
			// Counts twenty characters per line. Over 40 characters gives 450×95, 21 to 40 gives
			// 450×76, and up to 20 gives 18 per character plus 70 wide by 76 high. For example, 10
			// characters give 250×76.
			float lineCount=_s.Length*1.0f/20f;
			if(lineCount>2){
				_width = 450;
				_height = 95;
			}else if (lineCount <= 2 && lineCount > 1) {
				_width = 450;
				_height = 76;
			}else if(lineCount <= 1){
				_width = _s.Length * SMS_FONT_W + 70;
				_height = 76;
			}else{
				_width = _s.Length * SMS_FONT_W + 70;
				_height = 76;
			}
		}else {
			float lineCount=_s.Length*1.0f/20f;
			if(lineCount>2){
				_width = 450;
				_height = 95;
			}else if (lineCount <= 2 && lineCount > 1) {
				_width = 450;
				_height = 76;
			}else if(lineCount <= 1){
				_width = _s.Length * SMS_FONT_W + 70;
				_height = 76;
			}else{
				_width = _s.Length * SMS_FONT_W + 70;
				_height = 76;
			}
		}
		_bgRect.sizeDelta = new Vector2 (_width, _height);
	}
}
