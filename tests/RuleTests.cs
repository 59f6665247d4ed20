using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class RuleTests {
	static Stage S { get { return Play.Stage; } }
	static Matrix M { get { return Play.Stage.m_matrix; } }
	static MatrixPoint At(int x, int y) { return M.m_matrixArr.Find(p => p.m_indexX == x && p.m_indexY == y); }
	static bool On(params GameObject[] objs) { return objs.All(o => o.activeSelf); }

	// The objects are all still on `on` seconds from now and all off by `off`.
	static void OnUntil(float on, float off, params GameObject[] objs) {
		Play.Wait(on);
		Assert.True(On(objs));
		Play.Wait(off - on);
		Assert.False(objs.Any(o => o.activeSelf));
	}

	// Puts the player of a started game on point (x, y).
	static Player PlaceAt(int x, int y) {
		Player p = S.GetPlayer();
		p.transform.localPosition = At(x, y).transform.localPosition;
		Play.Wait(0.1f);
		Assert.Equal((x, y), (p.m_indexX, p.m_indexY));
		return p;
	}

	// A started game with the ghost of that index in use.
	static Player StartWithGhost(int index) {
		Play.Boot();
		foreach (GhostCell g in Play.App.m_buyItemArr) g.m_use = g.m_index == index ? 1 : 0;
		Play.StartGame();
		return S.GetPlayer();
	}

	// An enemy made as Stage makes one, its kind drawn from the current score.
	static Enermy NewEnemy() {
		Enermy e = Object.Instantiate(S.m_EnermyPrefab).GetComponent<Enermy>();
		e.SetData(S, 0);
		e.transform.SetParent(S.transform, false);
		return e;
	}

	// A new enemy of that kind, which the score must allow.
	static Enermy Kind(int kind) {
		Enermy e;
		while ((e = NewEnemy()).m_enermyType != kind) { e.gameObject.SetActive(false); Object.Destroy(e.gameObject); }
		return e;
	}

	// Matrix: road lookups skip off-grid and hidden points; empty points leave out the player's row, column and occupied points.
	[Fact]
	public void RoadLookupsSkipOffGridHiddenAndOccupiedPoints() {
		Play.Boot();
		Play.StartGame();
		PlaceAt(2, 3);
		Assert.Equal(40, M.m_matrixArr.Count);
		Assert.Null(M.GetMatrixRoadPoint(-1, 0));
		Assert.Null(M.GetMatrixRoadPoint(5, 0));
		Assert.Null(M.GetMatrixRoadPoint(0, 8));
		Assert.Same(At(4, 7), M.GetMatrixRoadPoint(4, 7));
		At(0, 0).SetIsInobject(true);
		At(4, 7).SetIsShow(false);
		Play.Wait(3.5f);
		Assert.Null(M.GetMatrixRoadPoint(4, 7));
		List<MatrixPoint> empty = M.GetMatrixEmptyPointArr();
		Assert.Equal(4 * 7 - 2, empty.Count);
		Assert.All(empty, mp => Assert.True(mp.m_indexX != 2 && mp.m_indexY != 3 && mp.GetIsShow() && !mp.GetIsInObject()));
	}

	// MatrixPoint: hiding warns with electric lines for ~3.2 s, then hides and cuts the neighbours' facing lines; showing restores lines toward shown neighbours.
	[Fact]
	public void HidingWarnsThenCutsTheNeighboursLinesAndShowingRestoresThemTowardShownOnes() {
		Play.Boot();
		Play.StartGame();
		PlaceAt(0, 0);
		MatrixPoint mp = At(2, 3);
		mp.SetIsShow(false);
		Play.Wait(3f);
		Assert.True(mp.GetIsShow());
		Assert.Same(mp, M.GetMatrixRoadPoint(2, 3));
		Assert.Equal(4, S.m_elctricLineBoard.GetComponentsInChildren<ElectricLine>().Length);
		Assert.True(On(At(2, 2).m_downLine, At(3, 3).m_leftLine, At(2, 4).m_topLine, At(1, 3).m_rightLine));
		Play.Wait(0.5f);
		Assert.False(mp.GetIsShow());
		Assert.False(mp.gameObject.activeSelf);
		Assert.Empty(S.m_elctricLineBoard.GetComponentsInChildren<ElectricLine>());
		Assert.All(new[] { At(2, 2).m_downLine, At(3, 3).m_leftLine, At(2, 4).m_topLine, At(1, 3).m_rightLine }, l => Assert.False(l.activeSelf));
		At(2, 4).SetIsShow(false);
		At(3, 3).SetIsShow(false);
		Play.Wait(3.5f);
		At(2, 4).SetIsShow(true);
		mp.SetIsShow(true);
		Assert.True(mp.GetIsShow());
		Assert.True(On(mp.gameObject, mp.m_topLine, mp.m_leftLine, mp.m_downLine, At(2, 2).m_downLine, At(1, 3).m_rightLine, At(2, 4).m_topLine));
		Assert.False(mp.m_rightLine.activeSelf || At(3, 3).m_leftLine.activeSelf || At(3, 3).GetIsShow());
	}

	// MatrixPoint.SelfCheckLine and Matrix.MatrixReset: a corner cut off by a hidden neighbour hides itself, points with roads left stay; the reset makes a full grid.
	[Fact]
	public void APointWithThreeSidesGoneHidesItselfAndMatrixResetRebuildsTheGrid() {
		Play.Boot();
		Play.StartGame();
		PlaceAt(2, 5);
		At(1, 0).SetIsShow(false);
		Play.Wait(3.5f);
		Assert.False(At(0, 0).GetIsShow());
		Assert.False(At(0, 0).gameObject.activeSelf);
		Assert.True(At(0, 1).GetIsShow() && At(2, 0).GetIsShow() && At(1, 1).GetIsShow());
		Assert.Equal(38, M.GetMatrixPointCount());
		M.MatrixReset();
		Play.Wait(0.1f);
		Assert.Equal(40, M.m_matrixArr.Count);
		Assert.All(M.m_matrixArr, mp => Assert.True(mp != null && mp.GetIsShow() && mp.gameObject.activeSelf));
		Assert.True(On(At(1, 0).m_leftLine, At(1, 0).m_rightLine, At(1, 0).m_downLine));
		Assert.False(At(1, 0).m_topLine.activeSelf);
	}

	// Player: a diagonal keeps its larger axis (an upward swipe lowers the row), equal axes stay, a move is ignored while one runs, hidden and off-grid targets block.
	[Fact]
	public void SwipeKeepsTheLargerAxisAndIgnoresBusyOrBlockedMoves() {
		Play.Boot();
		Play.StartGame();
		At(2, 2).SetIsShow(false);
		Play.Wait(3.5f);
		Player p = PlaceAt(2, 3);
		foreach (var (x, y, toX, toY) in new[] { (0.8f, 0.6f, 3, 3), (-0.8f, 0.6f, 2, 3), (0.6f, -0.8f, 2, 4), (-0.6f, 0.8f, 2, 3), (0.7071f, 0.7071f, 2, 3) }) {
			S.MovePlayer(x, y);
			Play.Wait(0.5f);
			Assert.Equal((toX, toY), (p.m_indexX, p.m_indexY));
		}
		int score = Play.App.GetScore();
		S.MovePlayer(0, 1);
		Play.Wait(0.5f);
		Assert.Equal((2, 3), (p.m_indexX, p.m_indexY));
		S.MovePlayer(1, 0);
		Play.Wait(0.1f);
		S.MovePlayer(0, -1);
		Play.Wait(0.5f);
		Assert.Equal((3, 3), (p.m_indexX, p.m_indexY));
		S.MovePlayer(1, 0);
		Play.Wait(0.5f);
		S.MovePlayer(1, 0);
		Play.Wait(0.5f);
		Assert.Equal((4, 3), (p.m_indexX, p.m_indexY));
		Assert.Equal(score + 2, Play.App.GetScore());
	}

	// Player skills: Speed adds to the move speed, Mine to the mines laid (each drifts to a shown point, or stays
	// when its target is hidden), Score to every score gain, Gem to the gems of a gem item.
	[Fact]
	public void GhostSkillsAddToSpeedMinesScoreAndGems() {
		Assert.Equal(AppData.PLAYER_SPEED + 1, StartWithGhost(1).m_moveSpeed);
		Player mineLayer = StartWithGhost(6);
		for (int x = 0; x < 5; x++) { At(x, 4).SetIsShow(false); At(x, 5).SetIsShow(false); }
		Play.Wait(3.5f);
		mineLayer.MakeMine();
		Assert.Equal(AppData.MINE_MAKE_COUNT + 2, S.m_itemGroundArr.Count);
		Play.Wait(3f);
		Assert.All(S.m_itemGroundArr, m => Assert.Contains(M.GetMatrixShowPointArr(), mp => Vector3.Distance(mp.transform.localPosition, m.transform.localPosition) < 0.01f));
		Play.NoErrors();
		StartWithGhost(7);
		PlaceAt(2, 3);
		S.MovePlayer(1, 0);
		Play.Wait(0.5f);
		Assert.Equal(AppData.MOVE_SCORE_PLUS + 3, Play.App.GetScore());
		Player p = StartWithGhost(4);
		Destination d = S.GetDestination();
		d.m_itemType = Play.App.GetItemType(0);
		d.transform.localPosition = p.transform.localPosition;
		Play.Wait(0.2f);
		Assert.Equal(AppData.GEM_PLUS + 1, Play.App.GetEarnGem());
	}

	// Player skills: Gun, Saw and Laser keep those weapons on for the item's duration plus the skill's points.
	[Fact]
	public void GhostSkillsLengthenGunSawAndLasers() {
		Player p = StartWithGhost(2);
		p.GunActive();
		OnUntil(5.5f, 6.5f, p.m_gunObject);
		p = StartWithGhost(3);
		p.SawActive();
		OnUntil(5.5f, 6.5f, p.m_sawObject);
		p = StartWithGhost(5);
		p.PLaserActive();
		p.LLaserActive();
		OnUntil(5.3f, 5.9f, p.m_laser_pPObject, p.m_laser_lObject);
	}

	// Enermy: kinds by score band (<=300 kind 1, <=600 kinds 1-2, <=900 kinds 1-3, above that kind 4 too).
	[Fact]
	public void EnemyKindsFollowTheScoreBands() {
		Play.Boot();
		Play.StartGame();
		foreach (var (score, kinds) in new[] { (300, "1"), (301, "12"), (600, "12"), (601, "123"), (900, "123"), (901, "1234"), (1201, "1234") }) {
			Play.App.ReSetContinueScore(score);
			SortedSet<int> seen = new SortedSet<int>();
			for (int i = 0; i < 80; i++) {
				Enermy e = NewEnemy();
				seen.Add(e.m_enermyType);
				e.gameObject.SetActive(false);
				Object.Destroy(e.gameObject);
			}
			Assert.Equal(kinds, string.Concat(seen));
			Play.Wait(0.1f);
		}
	}

	// Enermy: a kind 4 enemy steps toward the player at (0, 0), along x while the columns differ, then along y.
	[Fact]
	public void AKind4EnemyChasesAlongXThenAlongY() {
		Play.Boot();
		Play.StartGame();
		Player p = PlaceAt(0, 0);
		Play.App.ReSetContinueScore(1000);
		Enermy e = Kind(4);
		Play.Wait(0.1f);
		List<(int, int)> path = new List<(int, int)>();
		for (int i = 0; i < 300 && e != null && p.gameObject.activeSelf; i++) {
			var cell = UnityPlayer.Cell(e.transform.localPosition);
			if (path.Count == 0 || path[path.Count - 1] != cell) path.Add(cell);
			StandIn.Frame();
		}
		for (int i = 1; i < path.Count; i++) {
			var (x, y) = path[i - 1];
			Assert.Equal(x > 0 ? (x - 1, y) : (x, y - 1), path[i]);
		}
		Assert.True(path.Count > 2 && path[path.Count - 1] == (0, 0), string.Join(" ", path));
	}

	// Enermy: frames so long that a step passes the 0.1 arrival window still stop kinds 3 and 4 on each cell.
	[Fact]
	public void Kinds3And4StopOnEachCellWhenAStepIsLong() {
		Play.Boot();
		Play.StartGame();
		PlaceAt(4, 7);
		Play.App.ReSetContinueScore(1000);
		Enermy[] foes = { Kind(3), Kind(4) };
		// Steps of 0.33 (kind 3) and 0.7 (kind 4) pass over the window on cells 1.125 apart.
		Time.timeScale = 14;
		HashSet<(int, int)> cells = new HashSet<(int, int)>();
		for (int i = 0; i < 240; i++) {
			StandIn.Frame();
			foreach (Enermy e in foes.Where(e => e != null)) {
				var (x, y) = UnityPlayer.Cell(e.transform.localPosition);
				Assert.True(x >= 0 && x < 5 && y >= 0 && y < 8, "off the board at " + (x, y));
				cells.Add((x, y));
			}
		}
		Assert.True(cells.Count > 4);
	}

	// Enermy: kinds 1 (the stage's) and 3 on a point with no shown neighbour stay there, and move on once one comes back.
	[Fact]
	public void AnEnemyWithNoRoadLeftWaitsForOne() {
		Play.Boot();
		Play.StartGame();
		PlaceAt(4, 7);
		// These collapse; (0, 0), (1, 1) and (0, 2) then hide by their own checks, which leave (0, 1) shown.
		foreach (var (x, y) in new[] { (1, 0), (2, 1), (1, 2), (0, 3) }) At(x, y).SetIsShow(false);
		Play.Wait(3.5f);
		Assert.True(At(0, 1).GetIsShow() && !At(0, 0).GetIsShow() && !At(1, 1).GetIsShow() && !At(0, 2).GetIsShow());
		foreach (MatrixPoint mp in M.m_matrixArr) mp.SetIsInobject(mp != At(0, 1));
		Play.App.SetEnermyCount(0);
		Play.Wait(3f);
		Play.App.ReSetContinueScore(700);
		Enermy[] foes = { Assert.Single(S.m_enermyArr), Kind(3) };
		Play.Wait(3f);
		Play.NoErrors();
		Assert.All(foes, e => Assert.Equal((0, 1), UnityPlayer.Cell(e.transform.localPosition)));
		At(0, 2).SetIsShow(true);
		HashSet<(int, int)>[] cells = { new HashSet<(int, int)>(), new HashSet<(int, int)>() };
		for (int i = 0; i < 300; i++, StandIn.Frame()) for (int k = 0; k < 2; k++) cells[k].Add(UnityPlayer.Cell(foes[k].transform.localPosition));
		Assert.All(cells, c => Assert.Contains((0, 2), c));
		Play.NoErrors();
	}

	// Destination: the item comes from those unlocked by the score (score 0: Gem, Gun, Saw), after a gem-only roll of 0-15 in 100.
	[Fact]
	public void DestinationDrawsFromTheItemsUnlockedByTheScore() {
		Play.Boot();
		Play.StartGame();
		bool edge = false;
		foreach (var (score, items) in new[] { (0, "Gem Gun Saw"), (100, "Gem P_Laser Gun Saw Bomb"), (1000, "Gem P_Laser L_Laser C_Laser Gun Saw Bomb Mine") }) {
			Play.App.ReSetContinueScore(score);
			string[] names = items.Split(' ');
			for (int seed = 0; seed < 200; seed++) {
				Random.InitState(seed);
				int roll = Random.Range(0, 100), pick = Random.Range(0, names.Length);
				edge |= roll == 15;
				Random.InitState(seed);
				S.MakeDestination();
				Assert.Equal(roll <= 15 ? "Gem" : names[pick], S.GetDestination().m_itemType.m_name);
				S.GetDestination().EffectAndDelete();
			}
		}
		Assert.True(edge);
	}
}
