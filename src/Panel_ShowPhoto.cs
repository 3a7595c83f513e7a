using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Full-screen view of one collection photo; its close button hides the panel again.
/// </summary>
public class Panel_ShowPhoto : MonoBehaviour
{
    public Image image_Photo;

    public void Init(Sprite _img)
    {
        image_Photo.overrideSprite = _img;
    }

    /// <summary>
    /// Shows the downloaded photo, saved as persistentDataPath/url/stage/name.jpg like the
    /// collection list saves it.
    /// </summary>
    public void InitMaxPhoto(PlayerZhenCangUIData pzcud)
    {
        string path = Application.persistentDataPath + "/" + pzcud.url + "/" + pzcud.stage + "/" + pzcud.name + ".jpg";
        StartCoroutine(LoadPhoto(path));
    }

    IEnumerator LoadPhoto(string path)
    {
        WWW www = new WWW("file://" + path);

        while (!www.isDone)
        {
            yield return 0;
        }
        Texture2D newTexture = www.texture;
        Init(Sprite.Create(newTexture, new Rect(0, 0, newTexture.width, newTexture.height), Vector2.zero));
    }

    public void OnClick_Close()
    {
        gameObject.SetActive(false);
    }
}
