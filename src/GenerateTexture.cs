/*
 * Builds a tiled pattern texture from one image or from a pair of images, choosing the layout
 * routine from the shared DiyParameter settings. Both overloads read the layout index, tile
 * counts, spacing and colour from DiyParameter at call time, so those values must be set before
 * calling. Each switch case maps one layout index to one TextureExUtil or TextureExExUtil routine.
 * The two-image overload also reads a mix index, which either chooses among routines or is passed
 * through to them.
 */
using UnityEngine;

public class GenerateTexture
{
    /// <summary>
    /// This is the one-image overload, and it returns whatever texture the chosen routine builds.
    /// </summary>
    public static Texture Generate(Texture2D image)
    {
        Texture sidebackground;
        // For layout 0 only, a second index chooses among four single-image variants.
        int index = DiyParameter.putieIndex;
        int itemIndex = DiyParameter.subPutieIndex;

        int hor = DiyParameter.horNum;
        int ver = DiyParameter.verNum;
        int space = DiyParameter.space;
        Color color = DiyParameter.color;
        switch (index)
        {
            case 0:
                // Sub-index 0 tiles the image with the tile counts. Sub-indices 1 and 2, and any
                // other value, go to the reverse, slope and rotate routines, which take only
                // spacing and colour.
                if (itemIndex == 0)
                {
                    sidebackground = TextureExUtil.CuttingTileStyle(image, hor, ver, 0, true, space, color);
                }
                else if (itemIndex == 1)
                {
                    sidebackground = TextureExUtil.SingleReverseTile(image, space, color);
                }
                else if (itemIndex == 2)
                {
                    sidebackground = TextureExUtil.SingleSlopTile(image, space, color);
                }
                else
                {
                    sidebackground = TextureExUtil.SingleRotateTile(image, space, color);
                }
                break;
            // Cases 1 to 3 and cases 4 to 6 call the same routine with the float 0.2, 0.3 and 0.5.
            // The first group passes true for the flag and the second group passes false.
            case 1:
                sidebackground = TextureExUtil.CuttingTileStyle(image, hor, ver, 0.2f, true, space, color);
                break;
            case 2:
                sidebackground = TextureExUtil.CuttingTileStyle(image, hor, ver, 0.3f, true, space, color);
                break;
            case 3:
                sidebackground = TextureExUtil.CuttingTileStyle(image, hor, ver, 0.5f, true, space, color);
                break;
            case 4:
                sidebackground = TextureExUtil.CuttingTileStyle(image, hor, ver, 0.2f, false, space, color);
                break;
            case 5:
                sidebackground = TextureExUtil.CuttingTileStyle(image, hor, ver, 0.3f, false, space, color);
                break;
            case 6:
                sidebackground = TextureExUtil.CuttingTileStyle(image, hor, ver, 0.5f, false, space, color);
                break;
            // Case 7 passes only hor and case 8 passes only ver.
            case 7:
                sidebackground = TextureExUtil.CuttingCrossHorizontal(image, hor, space, color);
                break;
            case 8:
                sidebackground = TextureExUtil.CuttingCrossVertical(image, ver, space, color);
                break;
            case 9:
                sidebackground = TextureExUtil.CuttingSquare(image, hor, ver, space, color);
                break;
            // Cases 10 to 13 pass ver before hor, unlike the tile and square cases above.
            case 10:
                sidebackground = TextureExUtil.CuttingCrossHorStairs(image, ver, hor, space, color);
                break;
            case 11:
                sidebackground = TextureExUtil.CuttingCrossVerStairs(image, ver, hor, space, color);
                break;
            case 12:
                sidebackground = TextureExUtil.CuttingDiamond(image, ver, hor, space, color);
                break;
            case 13:
                sidebackground = TextureExUtil.CuttingPeople(image, ver, hor, space, color);
                break;
            // Any unlisted index, negatives included, falls back to the same call as layout 0 with
            // sub-index 0.
            default:
                sidebackground = TextureExUtil.CuttingTileStyle(image, hor, ver, 0, true, space, color);
                break;
        }
        return sidebackground;
    }

    /// <summary>
    /// The array must hold at least two entries, because both index 0 and index 1 are read.
    /// </summary>
    public static Texture Generate(Texture2D[] images)
    {
        Texture2D[] imgs = new Texture2D[2];

        // When exactly one image is null, a new blank Texture2D the size of the other takes its
        // place, so the routines always get two textures. If both are null, both stay null.
        if (images[0] == null && images[1] != null)
        {
            imgs[0] = new Texture2D(images[1].width, images[1].height);
            imgs[1] = images[1];
        }
        else if (images[1] == null && images[0] != null)
        {
            imgs[0] = images[0];
            imgs[1] = new Texture2D(images[0].width, images[0].height);
        }
        else
        {
            imgs[0] = images[0];
            imgs[1] = images[1];
        }

        Texture sidebackground;
        int index = DiyParameter.putieIndex;
        // The mix index chooses among routines for layouts 0 to 6 and 12, and is forwarded as an
        // argument for the rest.
        int hunpuIndex = DiyParameter.hunpuIndex;
        int hor = DiyParameter.horNum;
        int ver = DiyParameter.verNum;
        int space = DiyParameter.space;
        Color color = DiyParameter.color;

        switch (index)
        {
            case 0:
                // For layout 0, mix 0 uses the plain tile routine. Mix 1 and 2 use the vertical
                // routine, with the flag false and true respectively.
                if (hunpuIndex == 0)
                {
                    sidebackground = TextureExExUtil.CuttingTileStyle(imgs, hor, ver, 0, true, space, color);
                }
                else if (hunpuIndex == 1)
                {
                    sidebackground = TextureExExUtil.CuttingTileVerStyle(imgs, hor, ver, 0, false, space, color);
                }
                else
                {
                    sidebackground = TextureExExUtil.CuttingTileVerStyle(imgs, hor, ver, 0, true, space, color);
                }
                break;
            case 1:
                // Layouts 1 to 6 share one shape: mix 0 picks the cross routine, mix 1 the plain
                // routine, and any other value the spaced routine. The float and flag pairs are
                // the same as in the one-image overload.
                if (hunpuIndex == 0)
                {
                    sidebackground = TextureExExUtil.CuttingTileCrossStyle(imgs, hor, ver, 0.2f, true, space, color);
                }
                else if (hunpuIndex == 1)
                {
                    sidebackground = TextureExExUtil.CuttingTileStyle(imgs, hor, ver, 0.2f, true, space, color);
                }
                else
                {
                    sidebackground = TextureExExUtil.CuttingTileSpaceStyle(imgs, hor, ver, 0.2f, true, space, color);
                }
                break;
            case 2:
                if (hunpuIndex == 0)
                {
                    sidebackground = TextureExExUtil.CuttingTileCrossStyle(imgs, hor, ver, 0.3f, true, space, color);
                }
                else if (hunpuIndex == 1)
                {
                    sidebackground = TextureExExUtil.CuttingTileStyle(imgs, hor, ver, 0.3f, true, space, color);
                }
                else
                {
                    sidebackground = TextureExExUtil.CuttingTileSpaceStyle(imgs, hor, ver, 0.3f, true, space, color);
                }
                break;
            case 3:
                if (hunpuIndex == 0)
                {
                    sidebackground = TextureExExUtil.CuttingTileCrossStyle(imgs, hor, ver, 0.5f, true, space, color);
                }
                else if (hunpuIndex == 1)
                {
                    sidebackground = TextureExExUtil.CuttingTileStyle(imgs, hor, ver, 0.5f, true, space, color);
                }
                else
                {
                    sidebackground = TextureExExUtil.CuttingTileSpaceStyle(imgs, hor, ver, 0.5f, true, space, color);
                }
                break;
            case 4:
                if (hunpuIndex == 0)
                {
                    sidebackground = TextureExExUtil.CuttingTileCrossStyle(imgs, hor, ver, 0.2f, false, space, color);
                }
                else if (hunpuIndex == 1)
                {
                    sidebackground = TextureExExUtil.CuttingTileStyle(imgs, hor, ver, 0.2f, false, space, color);
                }
                else
                {
                    sidebackground = TextureExExUtil.CuttingTileSpaceStyle(imgs, hor, ver, 0.2f, false, space, color);
                }
                break;
            case 5:
                if (hunpuIndex == 0)
                {
                    sidebackground = TextureExExUtil.CuttingTileCrossStyle(imgs, hor, ver, 0.3f, false, space, color);
                }
                else if (hunpuIndex == 1)
                {
                    sidebackground = TextureExExUtil.CuttingTileStyle(imgs, hor, ver, 0.3f, false, space, color);
                }
                else
                {
                    sidebackground = TextureExExUtil.CuttingTileSpaceStyle(imgs, hor, ver, 0.3f, false, space, color);
                }
                break;
            case 6:
                if (hunpuIndex == 0)
                {
                    sidebackground = TextureExExUtil.CuttingTileCrossStyle(imgs, hor, ver, 0.5f, false, space, color);
                }
                else if (hunpuIndex == 1)
                {
                    sidebackground = TextureExExUtil.CuttingTileStyle(imgs, hor, ver, 0.5f, false, space, color);
                }
                else
                {
                    sidebackground = TextureExExUtil.CuttingTileSpaceStyle(imgs, hor, ver, 0.5f, false, space, color);
                }
                break;
            // Case 7 passes ver and case 8 passes hor, which is the reverse of the one-image
            // overload.
            case 7:
                sidebackground = TextureExExUtil.CuttingCrossHorizontal(imgs, ver, space, color, hunpuIndex);
                break;
            case 8:
                sidebackground = TextureExExUtil.CuttingCrossVertical(imgs, hor, space, color, hunpuIndex);
                break;
            case 9:
                sidebackground = TextureExExUtil.CuttingSquare(imgs, hor, ver, space, color, hunpuIndex);
                break;
            // Cases 10 and 11 pass hor before ver here, while cases 12 and 13 keep ver first.
            case 10:
                sidebackground = TextureExExUtil.CuttingCrossHorStairs(imgs, hor, ver, space, color, hunpuIndex);
                break;
            case 11:
                sidebackground = TextureExExUtil.CuttingCrossVerStairs(imgs, hor, ver, space, color, hunpuIndex);
                break;
            case 12:
                // For the diamond layout, mix 1 and 2 call the III routine with true and false,
                // and any value other than 0 to 2 uses the II routine.
                if (hunpuIndex == 0)
                {
                    sidebackground = TextureExExUtil.CuttingDiamond(imgs, ver, hor, space, color);
                }
                else if (hunpuIndex == 1)
                {
                    sidebackground = TextureExExUtil.CuttingDiamondIII(imgs, ver, hor, space, color, true);
                }
                else if (hunpuIndex == 2)
                {
                    sidebackground = TextureExExUtil.CuttingDiamondIII(imgs, ver, hor, space, color, false);
                }
                else
                {
                    sidebackground = TextureExExUtil.CuttingDiamondII(imgs, ver, hor, space, color);
                }
                break;
            case 13:
                sidebackground = TextureExExUtil.CuttingPeople(imgs, ver, hor, space, color, hunpuIndex);
                break;
            // An unlisted layout falls back to the layout 0, mix 0 call.
            default:
                sidebackground = TextureExExUtil.CuttingTileStyle(imgs, hor, ver, 0, true, space, color);
                break;
        }
        return sidebackground;

    }
}
