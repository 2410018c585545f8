// Stand-in for Unity's Animator and RuntimeAnimatorController (UnityEngine is not available here), written from
// the game's calls: plain holders that remember the last values; no animation runs.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
    }

    public struct AnimatorStateInfo
    {
        private readonly float _length;

        internal AnimatorStateInfo(float length)
        {
            _length = length;
        }

        public float length => _length;
    }

    public class Animator : Behaviour
    {
        private ValueTable _parameters = new ValueTable();
        private string _stateName;
        private int _layer;
        private float _normalizedTime;
        private float _stateLength = 0f;

        public RuntimeAnimatorController runtimeAnimatorController;
        public float speed = 1f;

        public void SetBool(string name, bool value)
        {
            _parameters.Set(name, value);
        }

        public bool GetBool(string name)
        {
            return _parameters.Get<bool>(name);
        }

        public void Play(string stateName, int layer, float normalizedTime)
        {
            _stateName = stateName;
            _layer = layer;
            _normalizedTime = normalizedTime;
        }

        // The current state's length in seconds: _stateLength, set by the host or a test (0 when unset).
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
        {
            return new AnimatorStateInfo(_stateLength);
        }
    }
}
