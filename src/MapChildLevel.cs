/*
 * Creates one level entry on the main map. The opener spawns the entry at 1.1 scale, fills it in
 * and adds it to MainMapUICtrl.mapnames. Init combines the static StMapInfo with the stored
 * DyMapInfo of the same id to set the title, city art, lock state, stars and object name.
 * SelectLevel passes that name to the callback.
 */
using UnityEngine;
using System;

public class MapChildLevel : GameCtrlBase
{
    private StMapInfo mapInfo;
    private Action<string> selectLevel;

    public static GameObject OpenMapChildCtrl(GameObject parent, StMapInfo _mapInfo, Action<string> _selectLevel)
    {
        //按照指定关卡新开一个Gameobject
        GameObject _obj = NGUITools.AddChild(parent, Resources.Load<GameObject>("MainMapUI/MapChild"));
        MapChildLevel _script = _obj.GetComponent<MapChildLevel>();
        //放大1.1倍
        _script.transform.localScale = Vector3.one * 1.1f;
        _script.mapInfo = _mapInfo;
        _script.selectLevel = _selectLevel;
        _script.Init();

        //每次向这个主地图的小关卡数组里加
        MainMapUICtrl.mapnames.Add(_obj);
        return _obj;
    }

    protected override void Init()
    {
        //根据表格对关卡命名
        this["titlelb"].Set(string.Format("{0}.{1}", mapInfo.id - 1,mapInfo.title));
        //给动态表里找到这个id的链接
        DyMapInfo _mapInfo = LocalDataService.GetDyMapInfoById(mapInfo.id);

        //城市的图片
        this["citybg"].Set(string.Format("smap{0}", mapInfo.st_id));
        //地图类型裁剪 在Props文件夹下的City_Type
        this["citytype"].Set(mapInfo.type);
        //检查这一关是解锁、开放还是未解锁
        if (_mapInfo.state == 2)
        {
            //选项框关闭
            this["cframe"].Set(false);
            //锁显示出来
            this["lock"].target.gameObject.SetActive(true);
        }
        else//开放
        {
            // State 2 is locked, state 1 is open and becomes the selected map, and any other state
            // is open with the frame left as the prefab has it. If several entries are in state 1,
            // the last one initialised wins.
            if (_mapInfo.state == 1)
            {
                this["cframe"].Set(true);
                //被选中的地图变成当前地图
                MainMapUICtrl.instance.selectmapId = _mapInfo.id;
                MainMapUICtrl.rankSmallMap = _mapInfo.id;
            }
            //锁关闭
            this["lock"].target.gameObject.SetActive(false);
        }

        //设置名字
        name = mapInfo.id < 10 ? string.Format("map0{0}", mapInfo.id) : string.Format("map{0}", mapInfo.id);


        //读取关卡星级
        if (_mapInfo.star > 0)
        {
            for (int i = 0; i < _mapInfo.star; i++)
            {
                //生成星星图片
                NGUITools.AddChild(this["mapstargrid"].target.gameObject, Resources.Load<GameObject>("MainMapUI/Star"));
            }
        }
        //调整星星位置
        this["mapstargrid"].target.GetComponent<UIGrid>().repositionNow = true;
        base.Init();
    }

    //点击位于主地图上的小关卡时
    public void SelectLevel()
    {
        selectLevel(name);
    }
}
