/*
 * Pools game objects. On start it creates 60 inactive donuts and 150 inactive slimes, 25 from each
 * of the first six prefabs in slimeArray, then shuffles the slime list. getSlime and getDonut hand
 * out pooled objects in order, and once a pool is used up they instantiate a new object from
 * Resources instead. Handed-out objects are never taken back, so both indices only grow, and
 * callers must position and activate what they receive.
 */
using System.Collections.Generic;
using UnityEngine;

public class SlimeManager : MonoBehaviour {

    /// <summary>
    /// Start reads indices 0 to 5, so the array needs at least six prefabs.
    /// </summary>
    [SerializeField] private GameObject[] slimeArray;
    [SerializeField] private GameObject donuts;
    private  ConcreteSlime concreteSlime;
    /// <summary>
    /// These are the next unused positions in slimeList and donutList.
    /// </summary>
    private int index = 0, indexD = 0;
    private List<GameObject> slimeList = new List<GameObject>();
    private List<GameObject> donutList = new List<GameObject>();

    void Start()
    {
        for (int i = 0; i < 60; i++)
        {
            GameObject gobj = Instantiate(donuts);
            gobj.SetActive(false);
            donutList.Add(gobj);
        }
        for(int i = 0; i < 25; i++)
        {
            GameObject gobj = Instantiate(slimeArray[0]);
            gobj.SetActive(false);
            slimeList.Add(gobj);
            gobj = Instantiate(slimeArray[1]);
            gobj.SetActive(false);
            slimeList.Add(gobj);
            gobj = Instantiate(slimeArray[2]);
            gobj.SetActive(false);
            slimeList.Add(gobj);
            gobj = Instantiate(slimeArray[3]);
            gobj.SetActive(false);
            slimeList.Add(gobj);
            gobj = Instantiate(slimeArray[4]);
            gobj.SetActive(false);
            slimeList.Add(gobj);
            gobj = Instantiate(slimeArray[5]);
            gobj.SetActive(false);
            slimeList.Add(gobj);
        }
        // This is a Fisher–Yates shuffle: each t from the end swaps with a random index from 0 to
        // t inclusive, since the int Random.Range excludes its maximum.
        for (int t = slimeList.Count - 1; t >= 1; t--)
        {
            int r = Random.Range(0, t + 1);
            GameObject tmp = slimeList[r];
            slimeList[r] = slimeList[t];
            slimeList[t] = tmp;
        }
    }

    public GameObject getSlime()
    {
        GameObject slime;
        if (index < slimeList.Count)
        {
            slime = slimeList[index];
            index++;
            return slime;
        }
        else
        {
            // The int overload gives 0 to 5, and the cast names a ConcreteSlime value whose name
            // followed by Model is the Resources path. The new instance is not deactivated first.
            int number = Random.Range(0, 6);
            concreteSlime = (ConcreteSlime)number;
            slime = Resources.Load<GameObject>(concreteSlime+"Model");
            return Instantiate(slime);
        }
    }

    public GameObject getDonut()
    {
        GameObject donut;
        if(indexD < donutList.Count)
        {
            donut = donutList[indexD];
            indexD++;
            return donut;
        }
        else
        {
            // The Donuts prefab is loaded from Resources on every call after the pool is
            // exhausted.
            donut = Resources.Load<GameObject>("Donuts");
            return Instantiate(donut);
        }
    }
}
