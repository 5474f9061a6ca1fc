/*
 * A cut-off cake piece that disposes itself once it falls to a y of zero or below. It puts its
 * physics body to sleep or wakes it when the pause or resume game event is raised.
 */
using Assets.Scripts.Utils.Events;
using UnityEngine;

namespace Assets.Scripts.Minigames.CakeStack
{
    public class CakeLost : Spawned, IGameEventListener
    {
		private Rigidbody2D _rigidbody;

        [SerializeField]
		private GameEvent _pauseEvent;
		[SerializeField]
		private GameEvent _resumeEvent;

		private void Start()
		{
			_rigidbody = GetComponent<Rigidbody2D>();
		}

		void FixedUpdate()
		{
			if (transform.position.y <= 0)
			{
				Dispose();
			}
		}

		/// <summary>
		/// Listening only while enabled keeps disabled pieces out of pause and resume handling.
		/// </summary>
		private void OnEnable()
		{
			_pauseEvent.Register(this);
			_resumeEvent.Register(this);
		}

		private void OnDisable()
		{
			_pauseEvent.DeRegister(this);
			_resumeEvent.DeRegister(this);
		}

		public void OnEventRaised(GameEvent passedEvent)
		{
			if(passedEvent == _pauseEvent)
			{
				_rigidbody.Sleep();
			}

			if (passedEvent == _resumeEvent)
			{
				_rigidbody.WakeUp();
			}
		}
	}
}
