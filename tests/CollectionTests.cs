/*
 * Drives one game session through scripted UI commands and checks the collection list. A locked
 * photo cannot be bought with no diamonds, the activity events supply diamonds, the photo and the
 * voice then unlock and open, and after a fresh boot the purchases remain. The asserts between the
 * Run calls read the player data, the shown objects and the files in the run directory.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class CollectionTests
{
    const string Panel = "Main/panel_zhenCangList";
    const string Photo = Panel + "/ScrollView_Photo_Content/Prefab_Photo(Clone)";
    const string Voice = Panel + "/ScrollView_Voice_Content/Prefab_Voice(Clone)";
    /// <summary>
    /// Confirms the purchase pop-up with OK, then closes it and waits once more before the next
    /// assert.
    /// </summary>
    static readonly string[] Yes = { "send Canvas/Panel_PopUp(Clone) OnClick_OK", "send Canvas/Panel_PopUp(Clone) Event_Close", "wait 1" };

    static GameSession OpenList(GameSession game, int category)
    {
        return game.Run("send Main/panel_newMainMenu OnClick_ZhenCang", "wait 2", "send " + Panel + " ClickTab 1",
            "send " + Panel + " ClickChooseList " + category, "wait 2");
    }

    [Fact]
    public void RowsUnlockForTheirPriceInDiamondsAndAnUnlockedPhotoAndVoiceOpen()
    {
        using GameSession game = new GameSession();
        OpenList(game.Boot().Login("u1").PlayTutorial(), 1);
        Assert.True(File.Exists(Path.Combine(game.RunDir, "persistent/ZhenCang/Girl1/zc1_photo.jpg")));

        game.Run("send " + Photo + " OnClick_Buy", "wait 1").Run(Yes).Run("show Canvas");
        Assert.Contains("[text \"钻石不足\"]", game.Output());
        Assert.Equal(0, PlayerManager.Instance.playerData.diamond);
        Assert.True(game.Shows(Photo + "/image_Lock"));

        // The two activity events raise the balance from 0 to 166, and each purchase then takes 5:
        // 166 - 5 = 161 after the photo and 161 - 5 = 156 after the voice.
        game.Run("send Main/panel_activite OnDownFinish", "wait 1", "send Main/panel_activite OnUploadFinish", "wait 1");
        Assert.Equal(166, PlayerManager.Instance.playerData.diamond);
        game.Run("send " + Photo + " OnClick_Buy", "wait 1").Run(Yes);
        Assert.Equal(161, PlayerManager.Instance.playerData.diamond);
        Assert.False(game.Shows(Photo + "/image_Lock"));

        game.Run("send " + Photo + " OnClick_Play", "wait 1", "show Main/panel_showPhoto");
        Assert.Contains("image_Photo [image zc1_photo]", game.Output());
        game.Run("send Main/panel_showPhoto OnClick_Close");
        Assert.False(game.Shows("Main/panel_showPhoto"));

        game.Run("send " + Panel + " ClickReturn", "send " + Panel + " ClickChooseList 2", "wait 2");
        game.Run("send " + Voice + " OnClick_Buy", "wait 1").Run(Yes).Run("send " + Voice + " OnClick_Play", "wait 1");
        Assert.Equal(156, PlayerManager.Instance.playerData.diamond);
        Assert.True(File.Exists(Path.Combine(game.RunDir, "persistent/ZhenCang/Girl1/zc1_voice.mp3")));
        // The voice plays on SoundManager's third AudioSource, and the row shows its stop image
        // until OnClick_Stop brings back the play image.
        Assert.Equal("zc1_voice", SoundManager.instance.GetComponents<AudioSource>()[2].clip.name);
        Assert.True(game.Shows(Voice + "/image_Stop"));
        game.Run("send " + Voice + " OnClick_Stop");
        Assert.True(game.Shows(Voice + "/image_Play"));

        // A new boot and a login as u1, this time without the tutorial, still show 156 diamonds
        // and the photo unlocked, so both purchases outlive the restart.
        OpenList(game.Boot().Login("u1"), 1);
        Assert.Equal(156, PlayerManager.Instance.playerData.diamond);
        Assert.False(game.Shows(Photo + "/image_Lock"));
    }
}
