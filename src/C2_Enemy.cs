/*
 * Enemy that hands its path to a Curve_Enemy_CS on the same object and aims a separate cannon
 * transform at the nearest player. Move must run first, since it calls Init and fetches the curve.
 * Update then keeps the sprite level while the cannon turns.
 */
using UnityEngine;

    public class C2_Enemy : Base_Enemy_CS
    {
        [SerializeField] private Transform _cannon = default;
        private Curve_Enemy_CS _curve;
        private Player_CS _player = default;
        private float _checkplayerTime = default;


    public override void Move()
        {
            Init();
            _curve = GetComponent<Curve_Enemy_CS>();
            _curve.Move();
        }

        public override void Shoot()
        {
            if (_renderer.isVisible)
            {
                _weapon.Fire();
            }
        }

        protected override void Update()
        {
            base.Update();
            // Only the renderer's rotation is reset, so the sprite stays level while the cannon
            // transform turns on its own.
            _renderer.transform.rotation = Quaternion.identity;

            // The nearest player to the cannon is looked up again when no player is cached, or
            // when the timer is under 0.5.
            if (_checkplayerTime < 0.5f || _player == null)
            {
                _player = LevelManager_CS.Instance.GetNearestPlayer(_cannon.position);
            }

            if (_player == null)
            {
                // With no player, the cannon eases toward -180 degrees on z. The factor deltaTime
                // * 10 sets how much of the gap each frame closes.
                _cannon.rotation = Quaternion.Lerp(_cannon.rotation, Quaternion.Euler(0, 0, -180), Time.deltaTime * 10f);
            }
            else
            {
                // Setting right points the cannon's local x axis along the vector to the player,
                // which aims it in 2D.
                _cannon.right = _player.transform.position - _cannon.transform.position;                
            }
        }        
    }
