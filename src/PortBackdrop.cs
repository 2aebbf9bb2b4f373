/*
 * Sets up the port backdrop for one weather index. It shows or hides the cloud layer and mirrors
 * it at random, picks a water texture from the campaign's current zone, then tints the sky, cloud,
 * water and top gradient sprites from that weather's color array. SetupPortBackground is the only
 * entry point. It reads dynamicccampaign.currentZone, so that reference must be assigned before it
 * is called. The same weatherType picks both the displayClouds flag and the palette.
 */
using UnityEngine;

public class PortBackdrop : MonoBehaviour
{
    public void SetupPortBackground(int weatherType)
    {
        // weatherType indexes displayClouds directly, so it must be within that array's length.
        // Otherwise the call throws before any sprite or material is changed.
        this.cloudLayer.gameObject.SetActive(this.displayClouds[weatherType]);
        if (this.displayClouds[weatherType])
        {
            this.cloudLayerMaterial.SetTexture("_MainTex", (Texture)Resources.Load("background/port_background_clouds"));
        }
        // The cloud layer is turned by 0 or 180 degrees about the vertical axis with even odds, so
        // its layout differs between calls.
        float y = 0f;
        if (UnityEngine.Random.value < 0.5f)
        {
            y = 180f;
        }
        this.cloudLayer.transform.localRotation = Quaternion.Euler(0f, y, 0f);
        y = 0f;
        if (UnityEngine.Random.value < 0.5f)
        {
            y = 180f;
        }
        // Zone numbers map to water textures, and some zones share one: 9 and 30 both load the
        // Scapa Flow image, and 18 and 29 both load Halifax. Any zone not listed leaves whatever
        // texture the water material already holds.
        if (this.dynamicccampaign.currentZone == 9)
        {
            this.waterLayerMaterial.SetTexture("_MainTex", (Texture)Resources.Load("background/port_background_scapaflow"));
        }
        else if (this.dynamicccampaign.currentZone == 15)
        {
            this.waterLayerMaterial.SetTexture("_MainTex", (Texture)Resources.Load("background/port_background_portsmouth"));
        }
        else if (this.dynamicccampaign.currentZone == 18)
        {
            this.waterLayerMaterial.SetTexture("_MainTex", (Texture)Resources.Load("background/port_background_halifax"));
        }
        else if (this.dynamicccampaign.currentZone == 29)
        {
            this.waterLayerMaterial.SetTexture("_MainTex", (Texture)Resources.Load("background/port_background_halifax"));
        }
        else if (this.dynamicccampaign.currentZone == 30)
        {
            this.waterLayerMaterial.SetTexture("_MainTex", (Texture)Resources.Load("background/port_background_scapaflow"));
        }
        else if (this.dynamicccampaign.currentZone == 10)
        {
            this.waterLayerMaterial.SetTexture("_MainTex", (Texture)Resources.Load("background/port_background_tromso"));
        }
        else if (this.dynamicccampaign.currentZone == 16)
        {
            this.waterLayerMaterial.SetTexture("_MainTex", (Texture)Resources.Load("background/port_background_bergen"));
        }
        else if (this.dynamicccampaign.currentZone == 22)
        {
            this.waterLayerMaterial.SetTexture("_MainTex", (Texture)Resources.Load("background/port_background_ulster"));
        }
        // Each case reads indices 0, 1, 3 and 4 of its palette and never index 2, so every palette
        // needs at least five entries. A weatherType above 7 that still fits displayClouds leaves
        // all four sprite colors unchanged.
        switch (weatherType)
        {
            case 0:
                this.skyGradient.SetColor(this.clearColors[0]);
                this.cloudLayer.SetColor(this.clearColors[1]);
                this.waterLayer.SetColor(this.clearColors[3]);
                this.topGradient.SetColor(this.clearColors[4]);
                return;
            case 1:
                this.skyGradient.SetColor(this.scatteredColours[0]);
                this.cloudLayer.SetColor(this.scatteredColours[1]);
                this.waterLayer.SetColor(this.scatteredColours[3]);
                this.topGradient.SetColor(this.scatteredColours[4]);
                return;
            case 2:
                this.skyGradient.SetColor(this.brokenColors[0]);
                this.cloudLayer.SetColor(this.brokenColors[1]);
                this.waterLayer.SetColor(this.brokenColors[3]);
                this.topGradient.SetColor(this.brokenColors[4]);
                return;
            case 3:
                this.skyGradient.SetColor(this.overcastColours[0]);
                this.cloudLayer.SetColor(this.overcastColours[1]);
                this.waterLayer.SetColor(this.overcastColours[3]);
                this.topGradient.SetColor(this.overcastColours[4]);
                return;
            case 4:
                this.skyGradient.SetColor(this.rainyColors[0]);
                this.cloudLayer.SetColor(this.rainyColors[1]);
                this.waterLayer.SetColor(this.rainyColors[3]);
                this.topGradient.SetColor(this.rainyColors[4]);
                return;
            case 5:
                this.skyGradient.SetColor(this.stormColors[0]);
                this.cloudLayer.SetColor(this.stormColors[1]);
                this.waterLayer.SetColor(this.stormColors[3]);
                this.topGradient.SetColor(this.stormColors[4]);
                return;
            case 6:
                this.skyGradient.SetColor(this.snowColours[0]);
                this.cloudLayer.SetColor(this.snowColours[1]);
                this.waterLayer.SetColor(this.snowColours[3]);
                this.topGradient.SetColor(this.snowColours[4]);
                return;
            case 7:
                this.skyGradient.SetColor(this.snowstormColors[0]);
                this.cloudLayer.SetColor(this.snowstormColors[1]);
                this.waterLayer.SetColor(this.snowstormColors[3]);
                this.topGradient.SetColor(this.snowstormColors[4]);
                return;
            default:
                return;
        }
    }

    /// <summary>
    /// Source of currentZone, which chooses the water texture.
    /// </summary>
    public DynamicCampaign dynamicccampaign;

    public Sprite skyGradient;

    public Sprite cloudLayer;

    public Sprite waterLayer;

    public PackedSprite topGradient;

    public Material waterLayerMaterial;

    public Material cloudLayerMaterial;

    /// <summary>
    /// Each weather palette is read as: 0 sky, 1 cloud, 3 water, 4 top gradient.
    /// </summary>
    public Color32[] clearColors;

    public Color32[] scatteredColours;

    public Color32[] brokenColors;

    public Color32[] overcastColours;

    public Color32[] rainyColors;

    public Color32[] stormColors;

    public Color32[] snowColours;

    public Color32[] snowstormColors;

    /// <summary>
    /// One flag per weather index; it decides whether the cloud layer is active and textured.
    /// </summary>
    public bool[] displayClouds;
}
