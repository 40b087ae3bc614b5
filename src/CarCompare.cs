/*
 * Orders cars for race standing, leader first: more laps (`templap`) first, then a higher waypoint
 * index, then a smaller `distance` to the next waypoint.
 */
using System.Collections.Generic;

class CarCompare : IComparer<CarBase> {
    public int Compare(CarBase car1, CarBase car2) {
        if (car1.templap != car2.templap) {
            return -car1.templap.CompareTo(car2.templap);
        } else if (car1.currentWPIndex != car2.currentWPIndex) {
            return -car1.currentWPIndex.CompareTo(car2.currentWPIndex);
        }

        return car1.distance.CompareTo(car2.distance);
    }
}
