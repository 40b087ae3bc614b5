/*
 * Counts laps at checkpoint triggers named by their index, for the player's car (named exactly
 * Car) and AI cars, and ignores cars named CarNPC.
 */
using UnityEngine;

public class WayPointTrigger : MonoBehaviour
{
    //当车辆进入 | 离开路点时

    void OnTriggerEnter(Collider other)
    {
        if (other.name.StartsWith("Car") && !other.name.StartsWith("CarNPC"))
        {
            CarBase _carBase;
            if (other.name.Equals("Car"))
            {
                _carBase = other.GetComponent<CarCtrl>();
            }
            else
            {
                _carBase = other.GetComponent<CarAICtrl>();
            }
        
            // With 10 waypoints, passing from 10 to 1 adds a lap, and going back from 1 to 10
            // takes it away again.
            if (int.Parse(this.name) == 1 && _carBase.currentWPIndex == WayPointManager.instance.wayPoints.Count)
            {
                _carBase.templap++;
                //1 号路点即起终点线: 跑完新的一圈时结算
                if (_carBase.templap > _carBase.lap)
                {
                    RaceManager.instance.RaceFinished(_carBase);
                }
            }
            else if (int.Parse(this.name) == WayPointManager.instance.wayPoints.Count && _carBase.currentWPIndex == 1)
            {
                _carBase.templap--;
            }
            _carBase.currentWPIndex = int.Parse(this.name);
            // tempWPIndex keeps the furthest checkpoint reached and starts again at 1.
            if (_carBase.currentWPIndex == 1 || _carBase.tempWPIndex < _carBase.currentWPIndex)
            {
                _carBase.tempWPIndex = _carBase.currentWPIndex;
            }
        }
    }
}
