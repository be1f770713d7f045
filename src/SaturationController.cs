/*
 * Drives post-processing effects from the Tramp's state through a static instance. DoDrunk
 * restarts a coroutine that sets the drunk flag, ramps chromatic aberration up, and holds it for a
 * counted number of one-second ticks that pause while menus are open. The coroutine then ramps the
 * aberration back down and clears the flag; StopDrunk cancels it at once. Colour saturation
 * follows happiness, either through the self-restarting CheckHappiness loop or through a one-off
 * SetSaturation call.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.PostProcessing;

public class SaturationController : MonoBehaviour
{
    public static SaturationController instance;

    public PostProcessingBehaviour thePP;
    void Awake()
    {
        instance = this;
        // The settings are a struct copy, so each change has to be assigned back to the profile to
        // take effect.
        var chAb = thePP.profile.chromaticAberration.settings;
        chAb.intensity = 0;
        thePP.profile.chromaticAberration.settings = chAb;
    }

    public void DoDrunk()
    {
        // Stopping by name first restarts the timer from the beginning when drinking again,
        // instead of running two timers at once.
        StopCoroutine("DrunkTimer");
        StartCoroutine("DrunkTimer");
    }
    IEnumerator DrunkTimer()
    {
        var chAb = thePP.profile.chromaticAberration.settings;

        float targetIntensity = 0.8f;
        Tramp.theTramp.isDrunk = true;

        yield return new WaitForSeconds(2f);

        // Lerping from the current intensity, with t rising over about 16 seconds, gives an easing
        // ramp toward 0.8.
        for (float t = 0; t < 1; t += Time.deltaTime / 16)
        {
            chAb.intensity = Mathf.Lerp(chAb.intensity, targetIntensity, t);
            thePP.profile.chromaticAberration.settings = chAb;
            yield return null;
        }

        WaitForSeconds theWait = new WaitForSeconds(1);
        // Number of one-second ticks the effect holds at full strength; the ALC_TOLERANCE malady
        // shortens it to 30.
        int totalMinutes = 44;

        if (MaladyManager.instance.HasMalady(MaladyTypes.ALC_TOLERANCE))
        {
            totalMinutes = 30;
        }

        for (int i = 0; i < totalMinutes; i++)
        {
            // Ticks pause while any listed menu is open, except the park menu while in the park
            // and popups of type JOB or STUDY. && binds tighter than ||, so the popup test forms a
            // single group.
            while (BuildingMenu.isShowing || BarMenu.isShowing || BarEvent.isShowing || ToiletMenu.isShowing || LibraryMenu.isShowing || HouseMenu.isShowing || ClinicMenu.isShowing || ShelterMenu.isShowing || BankMenu.isShowing || LaundretteMenu.isShowing || PrisonEvent.isShowing || PoliceMenu.isShowing || SubwayMenu.isShowing || (ParkMenu.isShowing && Tramp.theTramp.isInPark == false) || VendorMenu.isShowing || PayphoneMenu.isShowing || TrashMenu.isShowing || SyndicateManager.isShowing || NightEvent.isShowing || Popup.isShowing && Popup.thePopup.theType != Popup.POPUP_TYPES.JOB && Popup.thePopup.theType != Popup.POPUP_TYPES.STUDY || PauseMenu.isShowing)
            {
                yield return null;
            }
            // Sitting on a bench lowers the bound while i rises, so staying on the bench for the
            // whole time ends 44 ticks after about 22.
            if (Tramp.theTramp.isOnBench)
            {
                totalMinutes--;
            }
            yield return theWait;
        }
        // Lerping from the fixed 0.8 makes the fade out linear over about 12 seconds; the
        // assignment after the loop clears any remainder.
        for (float t = 0; t < 1; t += Time.deltaTime / 12)
        {
            chAb.intensity = Mathf.Lerp(targetIntensity, 0, t);
            thePP.profile.chromaticAberration.settings = chAb;
            yield return null;
        }
        chAb.intensity = 0;
        thePP.profile.chromaticAberration.settings = chAb;
        Tramp.theTramp.isDrunk = false;
        yield break;
    }

    public void StopDrunk()
    {
        StopCoroutine("DrunkTimer");
        var chAb = thePP.profile.chromaticAberration.settings;
        chAb.intensity = 0;
        thePP.profile.chromaticAberration.settings = chAb;
        Tramp.theTramp.isDrunk = false;
    }

    IEnumerator CheckHappiness()
    {
        yield return new WaitForSeconds(5);

        if (!Tramp.theTramp)
        {
            yield break;
        }
        var cg = thePP.profile.colorGrading.settings;

        float targetSat = 1f;
        // Happiness below 50 maps to fixed bands, e.g. 35 gives 0.8; from 50 up, the product is
        // used as it is.
        targetSat = Tramp.theTramp.happiness * 0.096f;
        if (Tramp.theTramp.happiness < 25)
        {
            targetSat = 0.25f;
        }
        else if (Tramp.theTramp.happiness < 30)
        {
            targetSat = 0.6f;
        }
        else if (Tramp.theTramp.happiness < 40)
        {
            targetSat = 0.8f;
        }
        else if (Tramp.theTramp.happiness < 50)
        {
            targetSat = 0.9f;
        }

        // t grows by five times deltaTime, so the blend lasts about 0.2 seconds. The coroutine
        // then restarts itself, so the check repeats roughly every five seconds.
        for (float t = 0; t < 1; t += Time.deltaTime * 5)
        {
            cg.basic.saturation = Mathf.Lerp(cg.basic.saturation, targetSat, t);
            thePP.profile.colorGrading.settings = cg;
            yield return null;
        }
        StartCoroutine("CheckHappiness");

        yield break;
    }

    public void SetSaturation()
    {
        var cg = thePP.profile.colorGrading.settings;
        float saturationTarget = 1f;
        // Scaled and capped at 1: happiness 50 gives 0.69, and anything from about 72.5 up gives
        // 1. Below 26 happiness, a floor of 0.26 is used instead.
        saturationTarget = Tramp.theTramp.happiness * 0.0138f;
        if (saturationTarget > 1f)
        {
            saturationTarget = 1f;
        }

        // The profile is only written when the computed value differs from the current saturation.
        if (cg.basic.saturation != saturationTarget && !(cg.basic.saturation >= 1f && saturationTarget > 1f))
        {
            if (Tramp.theTramp.happiness < 26)
            {
                saturationTarget = 0.26f;
            }
            cg.basic.saturation = saturationTarget;
            thePP.profile.colorGrading.settings = cg;
        }
    }
}
