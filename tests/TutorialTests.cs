/*
 * Plays the tutorial's steps one at a time from GameSession.TutorialSteps and checks after each
 * one the saved gameProgress, the shown intro page and whether the SMS button is shown. The saved
 * and page arrays are indexed in parallel with the steps. A click afterwards and a reboot then
 * confirm that the tutorial stays finished.
 */
using Xunit;

public class TutorialTests
{
    [Fact]
    public void EachStoryOfTheTutorialSavesTheNextStepAndTheEndOpensTheMainMenu()
    {
        using GameSession game = new GameSession();
        game.Boot().Login("u1");
        Assert.False(game.Shows("Main/obj_topBar"));
        int[] saved = { 15, 25, 35, 45, 65, 110000 };
        // null marks the last step, which shows no intro page. The same null also picks the one
        // step where the SMS button must appear.
        string[] page = { "Obj_Intro_3", "Obj_Intro_5", "Obj_Intro_7", "Obj_Intro_9", "Obj_Intro_13", null };
        for (int i = 0; i < saved.Length; i++)
        {
            game.Run(GameSession.TutorialSteps[i]);
            Assert.Equal(saved[i], PlayerManager.Instance.playerData.gameProgress);
            if (page[i] != null) Assert.True(game.Shows("Main/panel_introduce/" + page[i]));
            // the SMS button comes with the tutorial's end
            Assert.Equal(page[i] == null, game.Shows("Main/panel_newMainMenu/obj_btn" + Panel_NewMainMenu.btn_sms));
        }
        Assert.False(game.Shows("Main/panel_introduce"));
        Assert.True(game.Shows("Main/obj_topBar"));
        // The finished tutorial leaves five videos in the player's data.
        Assert.Equal(5, PlayerManager.Instance.playerData.playerVideo.Count);

        // A click on the intro panel after the end must not open it again.
        game.Run("send Main/panel_introduce Event_PointerClick", "wait 1");
        Assert.False(game.Shows("Main/panel_introduce"));

        game.Boot().Login("u1");
        // Progress 110000 survives reloading, and Login goes straight to the main menu.
        Assert.Equal(110000, PlayerManager.Instance.playerData.gameProgress);
        Assert.True(game.Shows("Main/panel_newMainMenu"));
        Assert.False(game.Shows("Main/panel_introduce"));
    }
}
