/*
 * Builds the minimap for one level. The opener instantiates the prefab, records the parent and
 * level id, and runs Init. Init lays out the textured map plane from per-level settings and moves
 * the minimap camera under the parent. Update then keeps that camera above the current car every
 * frame.
 */
using UnityEngine;

public class MiniMapManager:GameCtrlBase
{
    public static Camera minimapCamera;
    private GameObject parent;
    private int levelId;

    private Vector3 tempPos, tempRot;
    public static GameObject OpenMiniMap(GameObject _parent, int _levelId)
    {
        GameObject go = NGUITools.AddChild(_parent, Resources.Load<GameObject>("MiniMap/MiniMap"));
        go.name = "MiniMap";
        MiniMapManager _miniMapManager = go.GetComponent<MiniMapManager>();
        _miniMapManager.parent = _parent;
        _miniMapManager.levelId = _levelId;
        _miniMapManager.Init();
        return go;
    }
    protected override void Init()
    {
        minimapCamera = this.GetComponentInChildren<Camera>();
        InitMiniMapSetting();
        this["minimapcamera"].target.transform.parent = parent.transform;
        this["minimapcamera"].target.transform.localPosition = new Vector3(0, 30, 0);
        this["minimapcamera"].target.transform.localEulerAngles = new Vector3(90, 0, 0);
        // Level 9 uses a wider orthographic view of 90.
        if (levelId == 9)
        {
            this["minimapcamera"].target.GetComponent<Camera>().orthographicSize = 90;
        }
    }

    private void InitMiniMapSetting()
    {
        SysMiniMapSettings data = LocalDataService.GetSysMiniMapSettingsById(levelId);
        float[] posTemp = Tools.ParseStringToVector3(data.position);
        float[] rotTemp = Tools.ParseStringToVector3(data.rotation);
        float[] scaTemp = Tools.ParseStringToVector3(data.scale);
        // Level ids under 10 are zero padded, so 7 loads Map_map07 and 12 loads Map_map12.
        this.GetComponent<Renderer>().material.mainTexture = Resources.Load<Texture>(string.Format("MiniMap/Map_map{0}", levelId < 10 ? string.Format("0{0}", levelId) : levelId.ToString()));
        this.transform.localPosition = new Vector3(posTemp[0], posTemp[1], posTemp[2]);
        this.transform.localEulerAngles = new Vector3(rotTemp[0], rotTemp[1], rotTemp[2]);
        this.transform.localScale = new Vector3(scaTemp[0], scaTemp[1], scaTemp[2]);
    }
    private void Update()
    {
        tempPos = GameManager.currentCar.transform.position;
        tempRot = GameManager.currentCar.transform.eulerAngles;
        // Replaces Init's local placement every frame. The camera sits at height 1000 over the
        // car's x and z, looks straight down and turns with the car's yaw.
        this["minimapcamera"].target.transform.position = new Vector3(tempPos.x, 1000, tempPos.z);
        this["minimapcamera"].target.transform.eulerAngles = new Vector3(90, tempRot.y, 0);
    }
}
