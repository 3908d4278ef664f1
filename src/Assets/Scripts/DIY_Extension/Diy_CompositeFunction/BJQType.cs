/*
 * Tags a wall part with its BMType and an optional image. PSBLoadProduct reads Type to find the
 * scene object to replace and its "QB" companion, and passes Image to SetBJQTypeImage. The static
 * helpers convert between BMType values and names.
 */
using UnityEngine;
using System.Collections.Generic;
/// <summary>
/// 背景墙类别
/// </summary>
public class BJQType : MonoBehaviour {

    public Texture2D Image;	/// 图片
    public BMType Type; //类型
    
    public static BMType StringToBMType(string Name)
    {
        // Any name not listed, including an empty one, falls back to DJX. Each type accepts both
        // its code and its Chinese name.
        BMType retvalue = BMType.DJX;
        switch (Name)
        {
            case "DJX":
            case "顶角线":
                retvalue = BMType.DJX;
                break;
            case "HQB":
            case "护墙板":
                retvalue = BMType.HQB;
                break;
            // The same string LoadMode builds by adding "QB" to HQB.
            case "HQBQB":
            case "护墙嵌板":
                retvalue = BMType.HQBQB;
                break;
            case "FZ":
            case "方柱":
                retvalue = BMType.FZ;
                break;
            case "FZQB":
            case "方柱嵌板":
                retvalue = BMType.FZQB;
                break;
            case "BJK":
            case "背景框":
                retvalue = BMType.BJK;
                break;
            case "BJKQB":
            case "背景嵌板":
                retvalue = BMType.BJKQB;
                break;
            case "QX":
            case "墙芯":
                retvalue = BMType.QX;
                break;
            case "TJX":
            case "踢脚线":
                retvalue = BMType.TJX;
                break;
            case "QT":
            case "其他异型":
                retvalue = BMType.QT;
                break;
            case "BJZS":
            case "背景装饰":
                retvalue = BMType.BJZS;
                break;
            case "QXZSB":
            case "墙芯装饰板":
                retvalue = BMType.QXZSB;
                break;
        }
        return retvalue;
    }
    
    /// <summary>
    /// 对应类型的名称
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public static string GetTypeString(BMType type)
    {
        // For types not listed, the result is an empty string. For listed types,
        // StringToBMType(GetTypeString(t)) gives back t.
        string retvalue = string.Empty;
        switch (type)
        {
            case BMType.DJX:
                retvalue = "顶角线";
                break;
            case BMType.HQB:
                retvalue = "护墙板";
                break;
            case BMType.HQBQB:
                retvalue = "护墙嵌板";
                break;
            case BMType.FZ:
                retvalue = "方柱";
                break;
            case BMType.FZQB:
                retvalue = "方柱嵌板";
                break;
            case BMType.BJK:
                retvalue = "背景框";
                break;
            case BMType.BJKQB:
                retvalue = "背景嵌板";
                break;
            case BMType.QX:
                retvalue = "墙芯";
                break;
            case BMType.TJX:
                retvalue = "踢脚线";
                break;
            case BMType.QT:
                retvalue = "其他异型";
                break;
            case BMType.BJZS:
                retvalue = "背景装饰";
                break;
            case BMType.QXZSB:
                retvalue = "墙芯装饰板";
                break;
        }
        return retvalue;
    }
}
