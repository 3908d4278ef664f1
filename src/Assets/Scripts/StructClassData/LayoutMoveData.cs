/*
 * Holds a layout id with a list of move entries, each a title, a position and a target scene
 * number, in the same shape as the JSON sample below. ToString returns the id.
 */
using System.Collections.Generic;
using UnityEngine;

/*{
    "id": "1",
    "move": [
      {
        "title": "鞋柜",
        "position": [
          10,
          0.2,
          -1.8
        ],
        "scene_number": "10009"
      }
    ]
}*/
public struct LayoutMoveData {
    public string Id;
    public List<LMoveData> MoveList;

    public LayoutMoveData(string _id, List<LMoveData> _movelist)
    {
        Id = _id;
        MoveList = _movelist;
    }

    public override string ToString()
    {
        return Id;
    }
}

public struct LMoveData
{
    public string Title;
    /// <summary>
    /// The JSON position array of three numbers maps to x, y and z in that order.
    /// </summary>
    public Vector3 Position;
    public string SceneNumber;
    public LMoveData(string _title, Vector3 _position, string _scenenumber)
    {
        Title = _title;
        Position = _position;
        SceneNumber = _scenenumber;
    }
}
