/*
 * Runs the cake stacking minigame. Each frame the current layer slides back and forth within
 * bounds centered on the previous layer, and a click outside the UI drops it. A drop with no
 * horizontal overlap ends the game. Otherwise the overhang is trimmed from the dropped layer, a
 * falling side piece is spawned and points are added. A copy of the starting layer then becomes
 * the next moving layer, and the camera follows it.
 */
using Assets.Scripts.Minigames.Common;
using Assets.Scripts.Minigames.Common.Score;
using Assets.Scripts.Utils;
using Assets.Scripts.Utils.Events;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Assets.Scripts.Minigames.CakeStack
{
    [RequireComponent(typeof(MinigameController))]
    [RequireComponent(typeof(Spawner))]
    public class GameManager : MonoBehaviour
	{
        [SerializeField]
		private float _minSize;

		/// <summary>
		/// Reset to _speed for each new layer and raised by _speedPerBounce on later bounces.
		/// </summary>
		private float _currentSpeed;
		private int _bounceCounter;

		[SerializeField]
		private float _speed;
		[SerializeField]
		private float _speedPerBounce;
		[SerializeField]
		private float _addedOffset;

		private Vector3 _direction;
		private bool _landed;
		/// <summary>
		/// Half-width of the slide range around the previous layer's x: _addedOffset plus the
		/// previous layer's sprite width.
		/// </summary>
		private float _maxPosition;

		private GameObject _levelPrefab;
		private Spawner _cakeLostSpawner;

		[SerializeField]
		private GameObject _currentLevel;
		[SerializeField]
		private GameObject _previousLevel;

		private GameEventRaiser _event;

		private FollowCameraBehaviour _followCamera;

		[SerializeField]
		private MinigameScore _score;

		[SerializeField]
		private int _pointsPerLevel;
		[SerializeField]
		private int _pointsPerLevelPerfect;

		[SerializeField]
		private float _perfectStackTolerance;

		private MinigameController _controller;

		private bool _lost;

		void Start()
		{
			_controller = GetComponent<MinigameController>();
			_event = GetComponent<GameEventRaiser>();
			_cakeLostSpawner = GetComponent<Spawner>();

			// The layer placed in the scene at start is the template that every later layer is
			// instantiated from.
			_levelPrefab = _currentLevel;

			SetCurrentLevelStartPosition();

			_followCamera = Camera.main.GetComponent<FollowCameraBehaviour>();
			_currentSpeed = _speed;

			_score.Reset();

			_controller.StartEvent.Raise();
		}

		void Update()
		{
			// After a loss, input and movement stop, since nothing here clears _lost.
			if (!_lost)
			{
				if (Input.GetMouseButtonDown(0) && !EventSystem.current.IsPointerOverUIObject())
				{
					StopCurrentLevelAndSpawnNewOne();
				}

				_currentLevel.transform.position += _direction * _currentSpeed * Time.deltaTime;

				if (_currentLevel.transform.position.x < _previousLevel.transform.position.x - _maxPosition)
				{
					// The counter is compared before it increments, so the first two frames past a
					// bound (normally the first two bounces) add no speed. After that, each
					// reversal adds _speedPerBounce once; further frames past the same bound fail
					// the direction check.
					if (_bounceCounter++ > 1 && _direction != Vector3.right)
					{
						_currentSpeed += _speedPerBounce;
					}

					// Returning skips the opposite-bound check for this frame.
					_direction = Vector2.right;
					return;
				}

				if (_currentLevel.transform.position.x > _previousLevel.transform.position.x + _maxPosition)
				{
					if (_bounceCounter++ > 1 && _direction != Vector3.left)
					{
						_currentSpeed += _speedPerBounce;
					}

					_direction = Vector2.left;
					return;
				}
			}
		}

		void StopCurrentLevelAndSpawnNewOne()
		{
			// Captured before the fields are swapped, so currentLevelRenderer still refers to the
			// dropped layer when it is trimmed below.
			SpriteRenderer currentLevelRenderer = _currentLevel.GetComponent<SpriteRenderer>();
			SpriteRenderer previousLevelRenderer = _previousLevel.GetComponent<SpriteRenderer>();

			float previousLevelMinX = _previousLevel.transform.position.x - previousLevelRenderer.size.x / 2;
			float previousLevelMaxX = _previousLevel.transform.position.x + previousLevelRenderer.size.x / 2;

			float currentLevelMinX = _currentLevel.transform.position.x - currentLevelRenderer.size.x / 2;
			float currentLevelMaxX = _currentLevel.transform.position.x + currentLevelRenderer.size.x / 2;

			// END GAME

			if (currentLevelMaxX < previousLevelMinX || currentLevelMinX > previousLevelMaxX)
			{
				// The edges do not overlap at all, so the game ends and the dropped layer stays
				// untrimmed.
				_controller.EndEvent.Raise();
				_lost = true;
				return;
			}


			// CONTINUE GAME

			var sizeChange = 0f;
			Vector2 spawnDirection = Vector2.zero;

			// Perfect stack
			if (Mathf.Abs(currentLevelMinX - previousLevelMinX) < _perfectStackTolerance)
			{
				// Within tolerance of the previous left edge, the layer snaps to the previous
				// layer's x and nothing is cut.
				_currentLevel.transform.position = new Vector2(_previousLevel.transform.position.x, _currentLevel.transform.position.y);
			}

			// Stacked to the left
			else if (currentLevelMinX < previousLevelMinX && currentLevelMaxX < previousLevelMaxX)
			{
				// The overhang is the gap between the left edges; e.g. previous 0..4 and dropped
				// -1..3 give sizeChange 1.
				sizeChange = Mathf.Abs(previousLevelMinX - currentLevelMinX);
				spawnDirection = Vector2.right;

				// Spawn side piece
				var spawn = _cakeLostSpawner.Spawn();
				// The side piece sits left of the dropped layer's left edge, and its width is half
				// the overhang.
				spawn.transform.position = new Vector2(currentLevelMinX - sizeChange, _currentLevel.transform.position.y);
				spawn.GetComponent<SpriteRenderer>().size = new Vector2(sizeChange / 2, currentLevelRenderer.size.y);
			}

			// Stacked to the right
			else if (currentLevelMaxX > previousLevelMaxX)
			{
				// This branch also catches a layer sticking out on both sides, and it measures
				// only the right overhang.
				sizeChange = Mathf.Abs(currentLevelMaxX - previousLevelMaxX);
				spawnDirection = Vector2.left;

				// Spawn side piece
				var spawn = _cakeLostSpawner.Spawn();
				spawn.transform.position = new Vector2(previousLevelMaxX + sizeChange, _currentLevel.transform.position.y);
				spawn.GetComponent<SpriteRenderer>().size = new Vector2(sizeChange / 2, currentLevelRenderer.size.y);
			}

			// A drop that lies inside the previous edges but outside the tolerance matches no
			// branch, keeps sizeChange 0 and scores as perfect too.
			if (sizeChange == 0)
			{
				_score.Add(_pointsPerLevelPerfect);

				_event.RaiseEvent("CakeStackPerfect");
			}
			else
			{
				_score.Add(_pointsPerLevel);
			}

			// The dropped layer becomes the previous one, and the new instance becomes the moving
			// one.
			_previousLevel = _currentLevel;

			// Spawn next level
			_currentLevel = Instantiate(_levelPrefab);
			// Trims the dropped layer by the overhang, never below _minSize, and moves its center
			// half the overhang toward the previous layer. E.g. width 4 with sizeChange 1 becomes
			// 3 and shifts by 0.5. The new layer then copies this width.
			currentLevelRenderer.size = new Vector2(Mathf.Max(_minSize, currentLevelRenderer.size.x - sizeChange), currentLevelRenderer.size.y);
			currentLevelRenderer.transform.Translate(spawnDirection * sizeChange / 2);
			_currentLevel.GetComponent<SpriteRenderer>().size = currentLevelRenderer.size;

			SetCurrentLevelStartPosition();

			// Speed and bounce configurations
			_currentSpeed = _speed;
			// Each new layer starts at base speed with a fresh bounce count.
			_bounceCounter = 0;

			_followCamera.ObjectToFollow = _currentLevel;
		}

		protected void SetCurrentLevelStartPosition()
		{
			// Uses the previous layer's sprite width for the slide range, but its transform scale,
			// not its sprite height, for the vertical offset.
			float distanceToStart = _previousLevel.GetComponent<SpriteRenderer>().size.x;
			float levelY = _previousLevel.transform.position.y + _previousLevel.transform.localScale.y / 2;

			_maxPosition = _addedOffset + distanceToStart;

			// The start side is chosen with even odds. The start x is ±_maxPosition in world
			// space, while the bounds in Update are relative to the previous layer's x.
			if (Random.value < 0.5f)
			{
				_currentLevel.transform.position = new Vector2(-_maxPosition, levelY);
				_direction = Vector2.right;
			}
			else
			{
				_currentLevel.transform.position = new Vector2(_maxPosition, levelY);
				_direction = Vector2.left;
			}
		}
	}
}
