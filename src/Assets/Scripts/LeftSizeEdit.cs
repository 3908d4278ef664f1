/*
 * Declares an empty component marked to run in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[ExecuteInEditMode]
public class LeftSizeEdit : MonoBehaviour
{
}
