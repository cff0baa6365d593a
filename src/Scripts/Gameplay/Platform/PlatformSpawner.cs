/*
 * Builds the path of platforms ahead of Slippy and owns the shared Platforms, PlatformBases and
 * Obstacles lists that Platform instances fill. PopFirstPlatform must run before StartGame, which
 * attaches Slippy to the current plate and enables the Update loop. Update then spawns one
 * platform per spawnDelay while no more than 12 lie ahead of Slippy. Each platform is placed
 * DistanceBetweenEach ahead of the last, in straight runs broken by turns. A death after a
 * continue, or a restart, sinks everything, and a restart also destroys platforms, obstacles and
 * bases and clears the lists.
 */
using System.Collections.Generic;

using UnityEngine;

using DraraLix.Core;

public class PlatformSpawner : MonoBehaviour
{

	#region Reference Variables
	public static PlatformSpawner Instance;
	#endregion

	#region My Variables
	[SerializeField]
	private Platform platePrefab;

	[SerializeField]
	private Platform startPlate;

	[SerializeField]
	private Direction currentDirection;


	[SerializeField]
	private float spawnDelay = 1.5f;

	[SerializeField]
	private float distanceBetweenEach = 3f;

	[SerializeField]
	private List<Platform> platforms = new List<Platform>();

	[SerializeField]
	private List<PlatformBase> platformBases = new List<PlatformBase>();

	[SerializeField]
	private PlatformBase[] firstPlatformBases = new PlatformBase[2];

	[SerializeField]
	private List<BaseObstacle> obstacles = new List<BaseObstacle>();

	/// <summary>
	/// Platforms are created 2.5 units below ground; their own rise tween brings them to y 0.
	/// </summary>
	private Vector3 spawnOffset = new Vector3(0f, -2.5f, 0f);


	[SerializeField]
	private int minIndexDistanceObstacles = 3;

	[SerializeField]
	private int maxIndexDistanceObstacles = 7;

	[SerializeField]
	private int minForwardSpawn = 2;

	[SerializeField]
	private int maxForwardSpawn = 4;

	[SerializeField]
	private float baseDistanceThreshold = 8f;

	public List<Platform> Platforms
	{
		get { return platforms; }
		set { platforms = value; }
	}

	public int ObstacleCount
	{
		get { return obstacleCount; }
		set { obstacleCount = value; }
	}

	public bool GameStarted
	{
		get { return gameStarted; }
	}

	public List<BaseObstacle> Obstacles
	{
		get { return obstacles; }
	}

	public int NextAllowedObstacleIndex
	{
		get { return nextAllowedObstacleIndex; }
		set { nextAllowedObstacleIndex = value; }
	}

	public float DistanceBetweenEach
	{
		get { return distanceBetweenEach; }
	}

	public List<PlatformBase> PlatformBases
	{
		get { return platformBases; }
		private set { platformBases = value; }
	}

	public PlatformBase[] FirstPlatformBases
	{
		get { return firstPlatformBases; }
		private set { firstPlatformBases = value; }
	}
	#endregion

	#region Internal Variables
	private Platform currentPlate;

	private int obstacleCount = 0;

	private float internalTimer;

	/// <summary>
	/// Start spawning platforms?
	/// </summary>
	[SerializeField]
	private bool gameStarted;

	private GameObject startingPlatform;

	private int nextAllowedObstacleIndex = 0;

	/// <summary>
	/// Platforms still to place along the current heading before the next turn; starts at 3 and is
	/// redrawn from [minForwardSpawn, maxForwardSpawn] at each turn.
	/// </summary>
	private int forwardSpawnCount = 3;

	private int currentSpawn = 0;
	/// <summary>
	/// Each SpawnCount spawns raise the difficulty once: at the 20th, 40th and so on.
	/// </summary>
	private const int SpawnCount = 20;

	private int currentBaseIndex = 0;

	#endregion
	#region Callbacks
	private void Awake()
	{
		Instance = this;

		RestartManager.Instance.OnRestart += OnGameRestarted;

		Slippy.Instance.OnDeath += OnSlippyDied;
	}

	#endregion

	#region Methods
	public void StartGame()
	{
		// A first-time player who has not finished the tutorial gets an obstacle gap of 1 instead
		// of a random 3 to 7.
		if(EventContainer.Instance.FirstTimePlaying && !EventContainer.Instance.TutorialComplete)
		{
			NextAllowedObstacleIndex = 1;
		} else
		{
			GenerateRandomObstacleIndex();
		}

		currentPlate.SetSlippyToPlatform();

		gameStarted = true;

		if(EventContainer.Instance.OnGameStart != null)
			EventContainer.Instance.OnGameStart();

		GameAnalyticsController.Instance.LogCustomEvent("GameStarted");
	}

	public void PopFirstPlatform()
	{
		if(startingPlatform == null)
		{
			startingPlatform = ObjectManager.Instance.Instantiate(platePrefab.gameObject, Vector3.zero + spawnOffset, Quaternion.identity, false, "StartingPlatform");
			startPlate = startingPlatform.GetComponent<Platform>();
			currentPlate = startPlate;
		}
	}

	public void Update()
	{
		if(!GameStarted)
			return;

		if(Time.time > internalTimer)
		{
			// Platforms in the list past Slippy's current index; above 12 nothing spawns and the
			// timer is not reset, so the check repeats every frame until Slippy advances.
			var lengthOfPlayed = this.Platforms.Count - Slippy.Instance.CurrentPlatformIndex;

			if(lengthOfPlayed > 12)
			{
				return;
			}

			internalTimer = Time.time + spawnDelay;
			SpawnPlateNew();
		}
	}

	private void SpawnPlate()
	{
		var nextPos = currentPlate.transform.position + (currentPlate.transform.forward * DistanceBetweenEach);
		var obj = ObjectManager.Instance.Instantiate(platePrefab.gameObject, new Vector3(nextPos.x, spawnOffset.y, nextPos.z), platePrefab.transform.rotation, false, "Platform");
		currentPlate = obj.GetComponent<Platform>();

		// Random walk over headings: from forward any of the three is equally likely, from right
		// it goes left or forward, otherwise right or forward.
		if(currentDirection == Direction.WorldForward)
		{
			var rando = Random.Range(0, 3);

			if(rando == 0)
			{
				currentDirection = Direction.WorldForward;
			} else if(rando == 1)
			{
				currentDirection = Direction.WorldLeft;
			} else
			{
				currentDirection = Direction.WorldRight;
			}
		} else if(currentDirection == Direction.WorldRight)
		{
			var rando = Random.Range(0, 2);
			currentDirection = rando == 0 ? Direction.WorldLeft : Direction.WorldForward;
		} else
		{
			var rando = Random.Range(0, 2);
			currentDirection = rando == 0 ? Direction.WorldRight : Direction.WorldForward;
		}

		NextAllowedObstacleIndex--;

		currentPlate.transform.rotation = TurnPlate(currentDirection);

		currentPlate.Popup(false);

	}

	private void SpawnPlateNew()
	{
		// While the list holds fewer than four platforms, each new one faces world forward.
		if(Platforms.Count < 4)
		{
			SpawnActualPlate(TurnPlate(Direction.WorldForward));
			return;
		} else if(forwardSpawnCount > 0)
		{
			SpawnActualPlate(currentPlate.transform.rotation);
		} else
		{
			// At a turn a new run length is drawn, 2 to 4 by default; a plate facing left or right
			// turns back to forward, and a forward plate turns left or right at random, so the
			// path never heads toward -Z.
			forwardSpawnCount = Random.Range(minForwardSpawn, maxForwardSpawn + 1);
			if(currentPlate.transform.forward == Vector3.left)
			{
				SpawnActualPlate(TurnPlate(Direction.WorldForward));
			} else if(currentPlate.transform.forward == Vector3.right)
			{
				SpawnActualPlate(TurnPlate(Direction.WorldForward));
			} else
			{
				int rand = Random.Range(0, 2);
				SpawnActualPlate(TurnPlate(rand == 0 ? Direction.WorldRight : Direction.WorldLeft));
			}
		}
	}

	private void SpawnActualPlate(Quaternion direction)
	{

		// The counter advances even when currentPlate is null and nothing is placed.
		currentSpawn++;
		if(currentSpawn >= SpawnCount)
		{
			DifficultyManager.Instance.IncreaseDifficulty();
			currentSpawn = 0;
		}

		if(currentPlate == null)
		{
			return;
		}
		var nextPos = currentPlate.transform.position + (currentPlate.transform.forward * DistanceBetweenEach);
		var obj = ObjectManager.Instance.Instantiate(platePrefab.gameObject, new Vector3(nextPos.x, spawnOffset.y, nextPos.z), direction, false, "Platform");

		currentPlate = obj.GetComponent<Platform>();

		// Bases are only added once more than two platforms are in the list.
		if(Platforms.Count > 2)
			currentPlate.SpawnBase();

		// One step nearer to the next obstacle; Platform.OnPopupTweenComplete places one when this
		// reaches zero or below.
		NextAllowedObstacleIndex--;
		forwardSpawnCount--;
		// Marks the new platform for a currency pickup whenever the list count at this point is a
		// multiple of 10.
		if(Platforms.Count % 10 == 0)
		{
			currentPlate.SpawnCurrency = true;
		}
	}

	private void SinkAllPlatforms(bool visually)
	{

		for(int i = 0; i < Platforms.Count; i++)
		{
			Platforms[i].SinkImmediately();
			Platforms[i].SinkObstacle(visually);
			Platforms[i].TurnOffLights();

		}

		if(visually)
		{
			for(int i = 0; i < FirstPlatformBases.Length; i++)
			{
				FirstPlatformBases[i].LightsOffFlicker();
			}
		}
	}

	/// <summary>
	/// Maps a heading to a Y rotation: forward 0°, left -90°, right 90°; any other value falls back
	/// to forward.
	/// </summary>
	private Quaternion TurnPlate(Direction dir)
	{
		switch(dir)
		{
			case Direction.WorldForward:
				return Quaternion.Euler(Vector3.zero);
			case Direction.WorldLeft:
				return Quaternion.Euler(new Vector3(0, -90f, 0));
			case Direction.WorldRight:
				return Quaternion.Euler(new Vector3(0, 90f, 0));
		}

		return Quaternion.Euler(Vector3.zero);
	}
	#endregion

	#region Co-Routines
	#endregion

	#region Events
	private void OnSlippyDied()
	{
		// Only a death after a continue sinks the path and stops spawning here.
		if(Slippy.Instance.HasContinued)
		{
			SinkAllPlatforms(true);
			gameStarted = false;
		}
	}

	private void OnGameRestarted()
	{
		SinkAllPlatforms(false);
		gameStarted = false;

		startingPlatform.GetComponent<Platform>().DestroyMeNow();
		startingPlatform = null;

		startPlate.transform.position = Vector3.zero;
		startPlate.SetStartColor();

		// Walks backward and stops before index 0; platforms already flagged IsDead are left to
		// their pending destroy.
		for(int i = Platforms.Count - 1; i > 0; i--)
		{
			if(platforms[i].gameObject.activeInHierarchy && !platforms[i].IsDead)
				platforms[i].DestroyImmediately();
		}

		for(int i = Obstacles.Count - 1; i >= 0; i--)
		{
			if(Obstacles[i].gameObject.activeInHierarchy)
				Obstacles[i].DestroyImmediately();
		}

		for(int i = 0; i < PlatformBases.Count; i++)
		{
			if(PlatformBases[i].gameObject.activeInHierarchy)
			{
				ObjectManager.Instance.Destroy(PlatformBases[i].gameObject);
			}
		}

		for(int i = 0; i < FirstPlatformBases.Length; i++)
		{
			FirstPlatformBases[i].LightsOn(false);
		}

		// The lists are cleared only after every entry was handled; with currentPlate null,
		// spawning places nothing until PopFirstPlatform sets a plate again.
		Platforms.Clear();
		Obstacles.Clear();
		PlatformBases.Clear();

		currentPlate = null;
		currentSpawn = 0;
		currentBaseIndex = 0;
	}

	public void GenerateRandomObstacleIndex()
	{
		// The upper bound gets +1 because Random.Range with ints excludes its maximum: the
		// defaults give 3 to 7.
		NextAllowedObstacleIndex = Random.Range(minIndexDistanceObstacles, maxIndexDistanceObstacles + 1);
	}

	public void CheckForBaseDestruction()
	{
		// Checks only the oldest base not yet removed, by horizontal distance with Y zeroed; at
		// most one base goes per call, and the index moves forward instead of shrinking the list.
		if(PlatformBases.Count > 0 && currentBaseIndex < PlatformBases.Count)
		{
			var slippyPos = new Vector3(Slippy.Instance.transform.position.x, 0f, Slippy.Instance.transform.position.z);
			var platformPos = new Vector3(PlatformBases[currentBaseIndex].transform.position.x, 0f, PlatformBases[currentBaseIndex].transform.position.z);

			if(Vector3.Distance(slippyPos, platformPos) > baseDistanceThreshold)
			{
				var baseObj = PlatformBases[currentBaseIndex].gameObject;
				ObjectManager.Instance.Destroy(baseObj);
				currentBaseIndex++;
			}
		}

	}
	#endregion

	#region Coroutines
	#endregion

	#region Editor Callbacks
	#endregion

}
