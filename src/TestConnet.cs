/*
 * On Start, this Unity component wipes PlayerPrefs and saves three models. It logs those whose
 * Name contains "Fucker", deletes one model and saves another again to exercise the store.
 */
using System;
using UnityEngine;
using ActiveStore;
using System.Linq;

public class TestConnet : MonoBehaviour
{

    private void Start()
    {
        testCreate();
    }

    private void testCreate()
    {
        ActiveStorer.ClearStore();

        Fuckee f1 = new Fuckee();
        f1.Name = "Fucker1";
        f1.Save();

        Fuckee f2 = new Fuckee()
        {
            Name = "Fucker2"
        };
        f2.Save();

        Fuckee shit = new Fuckee();
        shit.Name = "shit1";
        shit.Save();

        ASModel<Fuckee>.Repository.Where(e => e.Name.Contains("Fucker")).ToList().ForEach(e => Debug.Log("Name have fucker:" + e));

        shit.Delete();

        // f1 already has UID 0, so this Save replaces its repository entry and rewrites key 0
        // instead of adding a new model.
        f1.Name = "Fucker3";
        f1.Save();
    }

    private void testUpdate()
    {
        ActiveStorer.Pull();
    }
}
