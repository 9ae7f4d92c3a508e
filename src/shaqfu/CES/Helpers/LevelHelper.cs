/*
 * Copies fog settings from a lighting entity's "RenderSettings" component onto a GlobalFog image
 * effect. Each fog field is read by parameter name, and any parameter the component lacks falls
 * back to false or 0.0f.
 */
using com.lordazo.DRAROLOR.CES.Model;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

namespace com.lordazo.shaqfu.CES.Helpers
{
    public static class LevelHelper
    {
        public static void SetupFog(GlobalFog fog, EntitySL lighting)
        {
            var renderSettings = lighting.GetComponentByName("RenderSettings");
            // HasParam is checked before GetParamWithName, so a missing parameter gives the
            // default rather than a lookup.
            fog.enabled = renderSettings.HasParam("useFog") ? renderSettings.GetParamWithName("useFog").GetBool : false;
            fog.distanceFog = renderSettings.HasParam("distanceFog") ? renderSettings.GetParamWithName("distanceFog").GetBool : false;
            fog.useRadialDistance = renderSettings.HasParam("useRadialDistance") ? renderSettings.GetParamWithName("useRadialDistance").GetBool : false;
            fog.heightFog = renderSettings.HasParam("heightFog") ? renderSettings.GetParamWithName("heightFog").GetBool : false;
            // Every field is overwritten on each call. For example, settings without "height"
            // reset fog.height to 0.0f instead of keeping its earlier value.
            fog.height = renderSettings.HasParam("height") ? renderSettings.GetParamWithName("height").GetFloat : 0.0f;
            fog.heightDensity = renderSettings.HasParam("heightDensity") ? renderSettings.GetParamWithName("heightDensity").GetFloat : 0.0f;
            fog.startDistance = renderSettings.HasParam("startDistance") ? renderSettings.GetParamWithName("startDistance").GetFloat : 0.0f;
         }
    }
}
