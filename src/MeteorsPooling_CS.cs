/*
 * Static meteor pool shared by every caller: prefabs are grouped by size for picking, and inactive
 * instances are stacked by MeteorType for reuse. Awake rebuilds this state and the parent
 * container, so it must run before any meteor is requested. A request reuses a stacked instance of
 * the picked prefab's type before instantiating a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MeteorsPooling_CS : MonoBehaviour {

    static MeteorsData_CS _prefabs;

    static Dictionary<MeteorSize, List<Meteor_CS>> _meteorsBySize = new Dictionary<MeteorSize, List<Meteor_CS>>();
    static Dictionary<MeteorType, Stack<Meteor_CS>> _pooling = new Dictionary<MeteorType, Stack<Meteor_CS>>();
    static GameObject _meteorsContainer;

    private void Awake()
    {
        _meteorsContainer = new GameObject("MeteorsContainer");
        _prefabs = GameManager_cs.Instance.dataManager.meteorsData;
        // Clearing is needed because Dictionary.Add in InitMeteorsBySize throws on keys left from
        // an earlier Awake.
        _meteorsBySize.Clear();
        _pooling.Clear();
        InitMeteorsBySize();
    }

    void InitMeteorsBySize()
    {
        List<Meteor_CS> l = new List<Meteor_CS>();
        foreach (Meteor_CS m in _prefabs.bigMeteors)
            l.Add(m);
        _meteorsBySize.Add(MeteorSize.Big, l);

        l = new List<Meteor_CS>();
        foreach (Meteor_CS m in _prefabs.mediumMeteors)
            l.Add(m);
        _meteorsBySize.Add(MeteorSize.Medium, l);

        l = new List<Meteor_CS>();
        foreach (Meteor_CS m in _prefabs.smallMeteors)
            l.Add(m);
        _meteorsBySize.Add(MeteorSize.Small, l);
    }

    public static Meteor_CS GetAMeteroOfSize(MeteorSize size)
    {
        List<Meteor_CS> l = _meteorsBySize[size];
        Meteor_CS m = l[Random.Range(0, l.Count)];
        if(_pooling.ContainsKey(m.type) && _pooling[m.type].Count > 0)
        {
            Meteor_CS tmp = _pooling[m.type].Pop();
            // A popped entry that compares null, as a destroyed Unity object does, is replaced by
            // a fresh instance.
            if(tmp != null)
            {
                tmp.gameObject.SetActive(true);
            }
            else
            {
                return Instantiate(m, _meteorsContainer.transform);
            }
            return tmp;
        }
        return Instantiate(m, _meteorsContainer.transform);
    }

    public static void StoreMeteor(Meteor_CS meteor)
    {
        meteor.Reset();
        meteor.gameObject.SetActive(false);
        if (_pooling.ContainsKey(meteor.type))
        {
            _pooling[meteor.type].Push(meteor);
        }
        else
        {
            Stack<Meteor_CS> s = new Stack<Meteor_CS>();
            s.Push(meteor);
            _pooling.Add(meteor.type, s);
        }
    }

    public static void DeactivateMeteors()
    {
        // Calls Death on each active child, which plays its explosion and returns it to the pool.
        foreach(Transform t in _meteorsContainer.transform)
        {
            if (t.gameObject.activeSelf)
            {
                t.GetComponent<Meteor_CS>().Death();
            }
        }
    }
}
