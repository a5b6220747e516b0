/*
 * Loads the login scene, index 1, from a started game and checks that its button leads to the menu
 * scene, index 2, within 1.5 s.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LoginTest : GameTest
{
	[Fact]
	public void TheLoginSceneShowsItsPanelWhoseButtonLoadsTheMainMenu()
	{
		StartGame();
		Game.scenesMng.LoadingScene(SceneType.LoginScene);
		// One frame lets the login scene become active and its panel appear.
		Engine.Frame();
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Shown("LoginPanel(Clone)/loginBtn/Txt \"登录\""));

		Click("LoginPanel(Clone)/loginBtn");
		Engine.RunSeconds(1.5f);

		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(Game.uiMng.GetPanel<MainPanel>(PanelType.MainPanel));
		NoExceptions();
	}
}
