/*
 * Lazily created singleton. The first read of Instance makes a container GameObject, adds the
 * manager and calls Initialize. Awake runs during AddComponent, before Initialize, and parents the
 * manager under a "ControllerBase" object. That object is found by name or made and kept with
 * DontDestroyOnLoad.
 */
using UnityEngine;
using GodLib;
using System.Collections.Generic;

public class FontTextureManager : MonoBehaviour
{
  static GameObject _container;
  static FontTextureManager _instance = null;
  public static FontTextureManager Instance
  {
    get
    {
      // Unity's bool conversion also treats a destroyed instance as missing, so a new container is
      // built in that case.
      if (!_instance)
      {
        _container = new GameObject();
        _container.name = "FontTextureManagerContainer";
        _instance = _container.AddComponent(typeof(FontTextureManager)) as FontTextureManager;
        _instance.Initialize();
        _container.transform.localPosition = Vector3.zero;
        _container.transform.localScale = Vector3.one;

        MLog.Log("FontTextureManagerContainer was created");
      }

      return _instance;
    }
  }

  HashSet<Font> _hasSetInitiliazed = new HashSet<Font>();

  void Awake()
  {
    // GameObject.Find only returns active objects, so an inactive ControllerBase is not reused.
    GameObject goControllerBase = GameObject.Find("ControllerBase");
    if (goControllerBase == null)
    {
      goControllerBase = new GameObject("ControllerBase");
      DontDestroyOnLoad(goControllerBase);
    }
    goControllerBase.transform.localPosition = Vector3.zero;
    goControllerBase.transform.localScale = Vector3.one;
    goControllerBase.transform.localRotation = Quaternion.identity;
    this.transform.parent = goControllerBase.transform;
  }
  
  void Initialize()
  {
  }
	
  public void SetLabel(UILabel label)
  {
  }
}
