/*
 * Checks the battle controls of stage 1: atkBtn's cooldown and rounds, automatic and manual
 * reloads, the big and bomb toggles, look-pad turning, and the bomb ball's arc and blast.
 * DressTheBomb is passed to EnterStage, which runs it after the game starts and before the stage
 * loads, so bomb 1 is owned and dressed when the battle begins.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class ControlsTest : BattleGame
{
	/// <summary>
	/// Goes through GameFacade.Instance because the instance property Game is not reachable from a
	/// static method.
	/// </summary>
	static void DressTheBomb()
	{
		GameFacade.Instance.dataMng.bagData.SetBagEquipIds(1);
		GameFacade.Instance.dataMng.bagData.SetDressEquipId(1);
	}

	[Fact]
	public void AtkBtnFiresABallThatSpendsARoundAndThenCoolsDown()
	{
		EnterStage();
		// The first shot spends one of 10 rounds; a second one at once is refused by the cooldown
		// and logged.
		Fire();
		Assert.Single(Engine.ActiveComponents<BigBall>());
		Assert.Equal(9, Player.CurBigSCap);

		Fire();
		Assert.Equal(9, Player.CurBigSCap);
		Assert.Contains("[Log] 攻击冷却间隔还没到;不可以攻击", Lines);

		// 0.5 s is past the cooldown, so the next shot spends a round and the text reads 8/150.
		Engine.RunSeconds(0.5f);
		Fire();
		Assert.Equal(8, Player.CurBigSCap);
		Assert.True(Shown("Weapons/bigToggle/BigBack/Txt \"8/150\""));
	}

	[Fact]
	public void AnEmptyClipReloadsByItselfAndReloadBtnTopsTheClipUp()
	{
		EnterStage();
		// Ten shots 0.5 s apart empty the 10-round clip.
		for (int shot = 0; shot < 10; shot++)
		{
			Fire();
			Engine.RunSeconds(0.5f);
		}
		Assert.Equal(0, Player.CurBigSCap);

		// Firing with an empty clip starts the reload; after 1 s, 10 rounds have moved from a
		// reserve of 150 to 140.
		Fire();
		Assert.True(Shown("Message \"自动装弹...\""));
		Engine.RunSeconds(1);
		Assert.Equal(10, Player.CurBigSCap);
		Assert.Equal(140, Player.CurBigBCap);

		// One shot leaves 9 in the clip, and the reload tops up only the missing round, so the
		// reserve goes from 140 to 139.
		Fire();
		Click("BattlePanel(Clone)/reloadBtn");
		Assert.True(Shown("Message \"上子弹中...\""));
		Engine.RunSeconds(1);
		Assert.Equal(10, Player.CurBigSCap);
		Assert.Equal(139, Player.CurBigBCap);
	}

	[Fact]
	public void TheTogglesSwitchBetweenTheDressedBigAndBomb()
	{
		EnterStage(1, DressTheBomb);
		// With the bomb dressed, the battle opens holding it, and only the bomb model sits under
		// the camera.
		Assert.Equal(new[] { "Bomb2001(Clone)" }, Children("MainCamera/BombPos/Pos"));
		Assert.Equal(EquipType.Bomb, Player.currEquip.EquipType);

		Click("Weapons/bigToggle");
		Assert.Equal(EquipType.Big, Player.currEquip.EquipType);
		Assert.NotNull(GameObject.Find("MainCamera/BigPos"));
		Assert.Null(GameObject.Find("MainCamera/BombPos"));
		// The big toggle removes BombPos and the ground radius marker; the bomb toggle brings the
		// marker back.
		Assert.Null(GameObject.Find("Plane/BombRadius"));

		Click("Weapons/bombToggle");
		Assert.Equal(EquipType.Bomb, Player.currEquip.EquipType);
		Assert.Null(GameObject.Find("MainCamera/BigPos"));
		Assert.NotNull(GameObject.Find("Plane/BombRadius"));
		Fire();
		// A bomb shot leaves 2 bombs and the big clip still full at 10.
		Assert.Equal(2, Player.CurBombSCap);
		Assert.Equal(10, Player.CurBigSCap);
	}

	[Fact]
	public void ADragOnTheLookPadTurnsThePlayerAndTiltsTheCameraWithIt()
	{
		EnterStage();
		// Worked numbers: dx 60 turns the player 60·0.5 = 30 degrees to the right, and dy −30
		// tilts the camera 30·0.3 = 9 degrees down, the same factors Aim divides by.
		Assert.True(Engine.Drag("BattlePanel(Clone)/MoveTouch", 60, -30));

		Vector3 player = Player.transform.forward, camera = Camera.main.transform.forward;
		Assert.Equal(30, AngleBetween(Vector3.forward, player), 2);
		Assert.True(player.x > 0);
		Assert.Equal(0, player.y, 3);
		Assert.Equal(-MathF.Sin(9 * MathF.PI / 180), camera.y, 3);
		Assert.True(AngleBetween(player, new Vector3(camera.x, 0, camera.z)) < 1);
	}

	[Fact]
	public void ABombBallCurvesToTheGroundPointAtTheScreenCentreAndHurtsTheEnemiesWithinItsRadius()
	{
		EnterStage(1, DressTheBomb);
		ICharacter Nearest() => Enemies.OrderBy(enemy => Vector3.Distance(enemy.transform.position, Player.transform.position)).First();
		Assert.True(RunUntil(() => Enemies.Count == 3 && StateOf(Nearest()) == "Fill", 40));
		ICharacter target = Nearest();
		Vector3 toward = Player.transform.position - target.transform.position;
		toward.y = 0;
		// A ground point 4 units from the target toward the player, set to y −11.5.
		Vector3 ground = target.transform.position + toward.normalized * 4;
		ground.y = -11.5f;
		Aim(ground);
		Fire();

		Transform ball = Engine.ActiveComponents<BombBall>().Single().transform;
		float top = ball.position.y;
		Vector3 landed = Vector3.zero;
		Assert.True(RunUntil(() =>
		{
			// Tracks the ball's highest point and latest place while it is active; once it is
			// hidden, landed keeps its last place.
			if (ball.gameObject.activeSelf)
			{
				top = Math.Max(top, ball.position.y);
				landed = ball.position;
			}
			return target.IsDie;
		}, 3));
		// A peak above the camera shows an arc, and landing within 1.5 of the aim point shows the
		// ball reached the ground point at the screen centre.
		Assert.True(top > Camera.main.transform.position.y, "no arc: " + top);
		Assert.True(Vector3.Distance(ground, landed) < 1.5f, landed.ToString());
		// Enemies more than 20 from the landing point keep 80 Hp.
		Assert.All(Enemies.Where(enemy => Vector3.Distance(enemy.transform.position, landed) > 20), far => Assert.Equal(80, far.CurrAttr.Hp));
	}

	[Fact]
	public void ABombFiredAtTheOpenSkyFliesOnAlongTheAim()
	{
		EnterStage(1, DressTheBomb);
		// Aims 60 up and 100 ahead, where there is no ground to hit; after 1 s the ball must be
		// past z 30.
		Aim(Player.transform.position + new Vector3(0, 60, 100));
		Fire();

		Transform ball = Engine.ActiveComponents<BombBall>().Single().transform;
		Engine.RunSeconds(1);
		Assert.True(ball.position.z > 30, ball.position.ToString());
	}
}
