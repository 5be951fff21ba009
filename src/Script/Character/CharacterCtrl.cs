/*
 * Moves a character toward a target point and switches its Animator between walk and idle. Assign
 * Character first: it caches the Animator and Transform, or becomes null when the object has no
 * Animator. MoveTo then sets the target and enables updates, and the caller must call Update with
 * the frame's deltaTime. Each Update turns and steps the character toward the target until it is
 * within 0.05 units.
 */
using UnityEngine;

public class CharacterCtrl
{
    #region 属性

    public float RotateSpeed = 5f;
    public float Speed = 5f;
    public bool Walking = false;

    private Animator _animator;
    private GameObject _character;
    private Vector3 _targetPosition = new Vector3();
    private Transform _transform;
    /// <summary>
    /// Set only by MoveTo. Until then Update returns at once, even after Character is assigned.
    /// </summary>
    private bool active;

    public CharacterCtrl()
    {

    }

    /// <summary>
    /// Tells whether layer 0 is currently in the walk state. Walk and StopWalk check it so the
    /// cross-fade is not restarted every frame.
    /// </summary>
    public bool IsWalk
    {
        get
        {
            if (_animator == null) return false;
            return _animator.GetCurrentAnimatorStateInfo(0).IsName("CommonState.walk");
        }
    }

    public GameObject Character
    {
        get
        {
            return _character;
        }
        set
        {
            _character = value;
            _animator = _character.GetComponent<Animator>();
            // A character without an Animator is rejected by clearing the field, so Update logs
            // the not-init error instead of moving it.
            if (_animator == null)
            {
                _character = null;
                return;
            }
            _transform = _character.transform;
            // Starting the target at the current position keeps the character in place until
            // MoveTo supplies a real target.
            _targetPosition = _transform.position;
        }
    }

    #endregion

    #region 接口函数

    public void MoveTo(Vector3 targetPosition)
    {
        active = true;
        _targetPosition = targetPosition;
    }

    #endregion

    #region 方法

    public void Update(int count, float deltaTime)
    {
        if (!active) return;
        if (_character == null)
        {
            DebugUtil.LogError("CharacterCtrl is not init!");
            return;
        }

        // Copying the character's height into the target makes the distance check and the look
        // direction horizontal only, so height differences never stop arrival or tilt the model.
        _targetPosition.y = _character.transform.position.y;
        if (Vector3.Distance(_character.transform.position, _targetPosition) < 0.05f)
        {
            Walking = false;
            StopWalk();
        }
        else
        {
            Walking = true;
            Walk();
            // This branch only runs when the distance is at least 0.05, so the look direction is
            // never a zero vector.
            Quaternion targetRotation = Quaternion.LookRotation(_targetPosition - _transform.position);
            _transform.rotation = Quaternion.Slerp(_transform.rotation, targetRotation, RotateSpeed * deltaTime);
            // The step is capped at Speed * deltaTime; with Speed 5 and deltaTime 0.02 the
            // character advances at most 0.1 units per frame and never overshoots.
            _transform.position = Vector3.MoveTowards(_transform.position, _targetPosition, Speed * deltaTime);
        }
    }

    private void Walk()
    {
        if (IsWalk) return;
        _animator.CrossFade("CommonState.walk", 0);
    }

    public void StopMove()
    {
        _targetPosition = Character.transform.position;

        StopWalk();
    }

    private void StopWalk()
    {
        if (!IsWalk) return;
        _animator.CrossFade("CommonState.idle", 0);
    }

    #endregion
}
