/*
 * The daily sign-in view. tryBike ends a bike trial whose time is up: UserData.oldtime holds when
 * the trial ends (its default value means no trial), and the riding bike is then taken back.
 */
using System;
using UnityEngine;

public class SignView : MonoBehaviour
{
    public void tryBike()
    {
        UserData data = Game.userData;
        if (data.oldtime == new DateTime() || DateTime.Now < data.oldtime)
        {
            return;
        }
        if (data.bikeId != 1)
        {
            data.RemoveBike(data.bikeId);
        }
        data.bikeId = 1;
        data.oldtime = new DateTime();
        Game.SaveUserData();
    }
}
