/*
 * Record of one download request, where Type marks either a single scene ("Scene") or a group
 * ("HX"), and SceneNumbers lists every scene number it covers.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Networking;
using System;
using System.IO.Compression;
using UnityEngine.Events;

public struct DownScene  /* 下载场景，或者华夏结构 */
{
    public string Id;
    public string Number;   //场景单号，如果是华夏的话，这里为主场景单号
    public int State; //0:下载成功,1:下载失败,2:下载中,3：没有删除
    public string Type; //下载的类型 Scene场景  ，HX 华夏住宅
    public ArrayList SceneNumbers;  //如果是华夏住宅的话，就是这个运行下载的华夏内所有场景的集合，里面的每一个是从主场景开始的，不定有多少个场景
    /// <summary>
    /// Single scene: SceneNumbers holds only this number.
    /// </summary>
    public DownScene(string _id, string _scenenumber,int _state)
    {
        Id = _id;
        Number = _scenenumber;
        State = _state;
        Type = "Scene";
        SceneNumbers = new ArrayList();
        SceneNumbers.Add(_scenenumber);
    }
    /// <summary>
    /// Keeps the caller's list itself rather than a copy and appends the main number at its end, so
    /// the caller's list changes too.
    /// </summary>
    public DownScene(string _id, string _number, int _state,ArrayList _scenenumbers)
    {
        Id = _id;
        Number = _number;
        State = _state;
        Type = "HX";
        SceneNumbers = _scenenumbers;
        SceneNumbers.Add(_number);
    }
}
