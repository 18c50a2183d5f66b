/*
 * Builds tiled pattern textures from two or more source textures. Each layout method first crops
 * all sources to a shared size and cuts them into pieces. It then frames the pieces with strips of
 * a chosen color and pastes them into a new texture as bands, staggered bricks, stairs, woven
 * squares or diamond grids. Pieces are read with GetPixels and written with SetPixels, and many
 * layouts pick each piece with Random.Range, so repeated calls can differ. The diamond and people
 * layouts pass their assembled pieces to TileUtil.Instance for a final capture. All members are
 * static, and nothing is kept between calls.
 */
using UnityEngine;

public class TextureExExUtil
{
    public TextureExExUtil()
    {
    }

    /// <summary>
    /// 为每个图片添加空格
    /// </summary>
    public static Texture2D SampleSingleImage(Texture2D image, int space, Color spaceColor)
    {
        // Returns a new texture that is space pixels wider and taller than the input. The extra
        // strips along the left and bottom edges are painted spaceColor, and the source is copied
        // into the upper-right area, leaving the input unchanged. Example: a 100×80 image with
        // space 4 becomes 104×84, where columns 0–3 and rows 0–3 hold the border color and the
        // picture starts at (4, 4). With space 0 the result is a plain same-size copy.
        int width = image.width;
        int height = image.height;
        Texture2D tempImage = new Texture2D(width + space, height + space);
        Color[] colors = image.GetPixels();
        // Each pass paints one full-width bottom row and one full-height left column, so the
        // corner square is painted twice with the same color.
        for (int i = 0; i < space; i++)
        {
            for (int x = 0; x < width + space; x++)
            {
                tempImage.SetPixel(x, i, spaceColor);
            }
            for (int y = 0; y < height + space; y++)
            {
                tempImage.SetPixel(i, y, spaceColor);
            }
        }
        // The source block starts at (space, space), just past the last border index space − 1, so
        // it never overwrites the border strips.
        tempImage.SetPixels(space, space, width, height, colors);
        // Apply uploads the CPU-side pixel edits, so the rendered texture shows the new border and
        // content.
        tempImage.Apply();
        tempImage.anisoLevel = 12;
        return tempImage;
    }

    /// <summary>
    /// Splits one image into xNum × yNum equal cells, each floor(width / xNum) by floor(height /
    /// yNum), so leftover pixels on the right and top edges are dropped. Texture coordinates start
    /// at the bottom-left, so cell i * xNum + j is column j of row i counted upward. Example: a
    /// 251×100 image with xNum 2 and yNum 1 gives two 125×100 cells, and the last column of the
    /// image is unused.
    /// </summary>
    private static Texture2D[] CuttingTile(Texture2D image, int xNum, int yNum)
    {
        Texture2D[] tempTex = new Texture2D[xNum * yNum];
        int width = (int)(image.width * 1.0f / xNum);
        int height = (int)(image.height * 1.0f / yNum);
        for (int i = 0; i < yNum; i++)
        {
            for (int j = 0; j < xNum; j++)
            {
                // Each cell is copied into its own texture, so later bordering can replace it
                // without touching the source.
                Color[] colors = image.GetPixels(width * j, height * i, width, height);
                tempTex[i * xNum + j] = new Texture2D(width, height);
                tempTex[i * xNum + j].SetPixels(colors);
                tempTex[i * xNum + j].Apply();
            }
        }
        return tempTex;
    }

    /// <summary>
    /// 获取最后的图片
    /// </summary>
    public static Texture2D[] GetResultImages(Texture2D[] images)
    {
        // Crops every image to the smallest width and the smallest height found in the array,
        // keeping the bottom-left block of each. This lets later steps cut all sources with the
        // same cell sizes and use piece indices interchangeably. The search starts from 10000, so
        // that value caps the size when every image is larger. Example: inputs of 512×256 and
        // 300×400 both become 300×256. The returned array and its textures are new, the inputs are
        // not changed, and an empty array gives an empty result.
        Texture2D[] resultImages = new Texture2D[images.Length];
        int w = 10000; int h = 10000;
        for (int i = 0; i < images.Length; i++)
        {
            if (w > images[i].width)
            {
                w = images[i].width;
            }
            if (h > images[i].height)
            {
                h = images[i].height;
            }
        }
        for (int i = 0; i < images.Length; i++)
        {
            // Because w and h are the minima, this lower-left block fits inside every image.
            Color[] colors = images[i].GetPixels(0, 0, w, h);
            Texture2D tempTex = new Texture2D(w, h);
            tempTex.SetPixels(colors);
            resultImages[i] = tempTex;
        }
        return resultImages;
    }

    /// <summary>
    /// Crops and borders the sources, then fills a new texture pixel by pixel in horizontal bands,
    /// each one bordered image high. The bands alternate between images[0] and images[1]. When
    /// ratio is neither 0 nor 1, every odd band reads its source shifted right by (int)(width ×
    /// ratio), which gives a brick-like offset. At least two images are needed, because band parity
    /// selects index 1.
    /// </summary>
    public static Texture2D SingleTileStyle(Texture2D[] images, float ratio, int space, Color spaceColor)
    {
        // images now refers to the new cropped array, so the bordered copies below replace its
        // entries and not those of the caller's array.
        images = GetResultImages(images);
        for (int i = 0; i < images.Length; i++)
        {
            images[i] = SampleSingleImage(images[i], space, spaceColor);
        }
        int width = images[0].width;
        int height = images[0].height;
        // tileWidth is the largest multiple of width not above twice the longer side, and
        // tileHeight is the largest even multiple of height not above that same length. Example:
        // bordered 110×60 images give max 110, so tileWidth is floor(220 / 110) × 110 = 220 and
        // tileHeight is floor(3.67 × 0.5) × 2 × 60 = 120. The output is then 220×120, with two
        // bands.
        int max = width > height ? width : height;
        int tileWidth = Mathf.FloorToInt(max * 2.0f / width) * width;
        int tileHeight = Mathf.FloorToInt((max * 2.0f / height) * 0.5f) * 2 * height;
        Texture2D result = new Texture2D(tileWidth, tileHeight);
        if (ratio == 0 || ratio == 1)
        {
            for (int i = 0; i < result.width; i++)
            {
                for (int j = 0; j < result.height; j++)
                {
                    // Integer division by the band height picks the band, and % 2 alternates the
                    // source. In the example, rows 0–59 read images[0] and rows 60–119 read
                    // images[1].
                    int l = j / height % 2;
                    // i can run past the source width and j past its height, because the output is
                    // larger than one bordered image. GetPixel clamps or repeats such coordinates
                    // according to the source's wrapMode, so the result depends on that setting.
                    Color color = images[l].GetPixel(i % tileWidth, j % tileHeight);
                    result.SetPixel(i, j, color);
                }
            }
        }
        else
        {
            // index is reassigned for every pixel, so its starting value is never read.
            int index = 0;
            for (int i = 0; i < result.width; i++)
            {
                for (int j = 0; j < result.height; j++)
                {
                    index = j / height % 2;
                    // Only bands with index 1 get the horizontal shift. For example, width 110
                    // with ratio 0.5 makes the odd bands start reading 55 pixels into the image.
                    Color color = images[index].GetPixel(i % tileWidth + (index % 2 == 0 ? 0 : (int)(width * ratio)), j % tileHeight);
                    result.SetPixel(i, j, color);
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// Cuts each cropped source into xNum × yNum bordered cells and lays out a grid with twice as
    /// many cells across and up, choosing a random cell for each slot. In horizontal mode the rows
    /// alternate between images[1] and images[0], and every odd row slides left by (int)(width ×
    /// ratio). The cell that would leave the left edge is split, and its left part is written at
    /// the right end of the same row, so each row wraps and the texture can repeat without a seam.
    /// With horizontal false the same is done by columns, sliding the odd columns down, and at
    /// least two sources are required.
    /// </summary>
    public static Texture2D CuttingTileCrossStyle(Texture2D[] images, int xNum, int yNum, float ratio, bool horizontal, int space, Color spaceColor)
    {
        images = GetResultImages(images);
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < splitImages.Length; i++)
        {
            splitImages[i] = CuttingTile(images[i], xNum, yNum);
            for (int j = 0; j < splitImages[i].Length; j++)
            {
                splitImages[i][j] = SampleSingleImage(splitImages[i][j], space, spaceColor);
            }
        }
        // All cells share one size, because every source was cropped to the same dimensions and
        // cut with the same counts. width and height here already include the border.
        int width = splitImages[0][0].width;
        int height = splitImages[0][0].height;
        int xXum = xNum * 2;
        int yXum = yNum * 2;
        // The output is 2·xNum cells wide and 2·yNum cells tall. For example, xNum 2 and yNum 3
        // with 105×85 bordered cells give 420×510.
        Texture2D result = new Texture2D(xXum * width, yXum * height);

        int select = 0;

        if (horizontal)
        {
            for (int i = 0; i < yXum; i++)
            {
                // select flips before each row is drawn, so row 0 uses images[1], row 1 uses
                // images[0], and so on.
                select = (select + 1) % 2;
                if (i % 2 == 0)
                {
                    for (int j = 0; j < xXum; j++)
                    {
                        // Random.Range with integer bounds excludes the upper bound, so index is
                        // always a valid cell.
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(j * width, i * height, width, height, colors);
                    }
                }
                else
                {
                    for (int j = 0; j < xXum; j++)
                    {
                        // Worked example: with 4 slots 100 wide and ratio 0.5, the shift is 50.
                        // The first cell's left 50 columns go to x 350–399, its right 50 columns
                        // go to x 0–49, and cells 1–3 start at 50, 150 and 250, so the row is
                        // covered exactly once. Both halves come from the same random cell, which
                        // keeps it continuous across the tiling seam.
                        if(j == 0)
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, (int)(width * ratio), height);
                            result.SetPixels((xXum - 1) * width + width - (int)(width * ratio), i * height, (int)(width * ratio), height, colors);
                            colors = splitImages[select][index].GetPixels((int)(width * ratio), 0, width - (int)(width * ratio), height);
                            result.SetPixels(0, i * height, width - (int)(width * ratio), height, colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                            // Cells after the first sit at their plain grid position minus the
                            // shift, butting against the right half placed at x 0.
                            result.SetPixels(j * width - (int)(width * ratio), i * height, width, height, colors);
                        }
                    }
                }
            }
        }
        else
        {
            // Here i runs over columns and j over rows. The first cell of each odd column is split
            // by height: its bottom (int)(height × ratio) rows go to the top of the column, and
            // the rest starts at y 0.
            for (int i = 0; i < xXum; i++)
            {
                select = (select + 1) % 2;
                if (i % 2 == 0)
                {
                    for (int j = 0; j < yXum; j++)
                    {
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(i * width, j * height, width, height, colors);
                    }
                }
                else
                {
                    for (int j = 0; j < yXum; j++)
                    {
                        if (j == 0)
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, (int)(height * ratio));
                            result.SetPixels(i * width, (yXum - 1) * height + height - (int)(height * ratio), width, (int)(height * ratio), colors);
                            colors = splitImages[select][index].GetPixels(0, (int)(height * ratio), width, height - (int)(height * ratio));
                            result.SetPixels(i * width, j * height, width, height - (int)(height * ratio), colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                            // Later cells in odd columns sit one shift below their plain grid
                            // position.
                            result.SetPixels(i * width, j * height - (int)(height * ratio), width, height, colors);
                        }
                    }
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// Uses the same cutting, sizing and wrapping scheme as CuttingTileCrossStyle, but each band
    /// has a fixed source. Even rows (or even columns when horizontal is false) always draw from
    /// images[0], and the shifted odd bands always draw from images[1], which produces stripes of
    /// the two sources.
    /// </summary>
    public static Texture2D CuttingTileHorStyle(Texture2D[] images, int xNum, int yNum, float ratio, bool horizontal, int space, Color spaceColor)
    {
        images = GetResultImages(images);
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < splitImages.Length; i++)
        {
            splitImages[i] = CuttingTile(images[i], xNum, yNum);
            for (int j = 0; j < splitImages[i].Length; j++)
            {
                splitImages[i][j] = SampleSingleImage(splitImages[i][j], space, spaceColor);
            }
        }
        int width = splitImages[0][0].width;
        int height = splitImages[0][0].height;
        // The grid doubles the cell counts along both axes, so the output is 2·xNum × width by
        // 2·yNum × height.
        int xXum = xNum * 2;
        int yXum = yNum * 2;
        Texture2D result = new Texture2D(xXum * width, yXum * height);
        if (horizontal)
        {
            for (int i = 0; i < yXum; i++)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < xXum; j++)
                    {
                        int index = Random.Range(0, splitImages[0].Length);
                        Color[] colors = splitImages[0][index].GetPixels(0, 0, width, height);
                        result.SetPixels(j * width, i * height, width, height, colors);
                    }
                }
                else
                {
                    for (int j = 0; j < xXum; j++)
                    {
                        if (j == 0)
                        {
                            // The wrap split takes both halves from one random cell of images[1],
                            // so the shifted row is continuous where the texture repeats.
                            int index = Random.Range(0, splitImages[1].Length);
                            Color[] colors = splitImages[1][index].GetPixels(0, 0, (int)(width * ratio), height);
                            result.SetPixels((xXum - 1) * width + width - (int)(width * ratio), i * height, (int)(width * ratio), height, colors);
                            colors = splitImages[1][index].GetPixels((int)(width * ratio), 0, width - (int)(width * ratio), height);
                            result.SetPixels(0, i * height, width - (int)(width * ratio), height, colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[1].Length);
                            Color[] colors = splitImages[1][index].GetPixels(0, 0, width, height);
                            result.SetPixels(j * width - (int)(width * ratio), i * height, width, height, colors);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < xXum; i++)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < yXum; j++)
                    {
                        int index = Random.Range(0, splitImages[0].Length);
                        Color[] colors = splitImages[0][index].GetPixels(0, 0, width, height);
                        result.SetPixels(i * width, j * height, width, height, colors);
                    }
                }
                else
                {
                    for (int j = 0; j < yXum; j++)
                    {
                        if (j == 0)
                        {
                            // The vertical wrap moves the bottom part of one cell to the top of
                            // the column, so the column lines up with itself when tiled upward.
                            int index = Random.Range(0, splitImages[1].Length);
                            Color[] colors = splitImages[1][index].GetPixels(0, 0, width, (int)(height * ratio));
                            result.SetPixels(i * width, (yXum - 1)*height + height - (int)(height * ratio), width, (int)(height * ratio), colors);
                            colors = splitImages[1][index].GetPixels(0, (int)(height * ratio), width, height - (int)(height * ratio));
                            result.SetPixels(i * width, j * height, width, height - (int)(height * ratio), colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[1].Length);
                            Color[] colors = splitImages[1][index].GetPixels(0, 0, width, height);
                            result.SetPixels(i * width, j * height - (int)(height * ratio), width, height, colors);
                        }
                    }
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// The source alternates with the slot inside each band, select = j % 2. In horizontal mode,
    /// columns alternate between images[0] and images[1] in every row, while the odd rows are still
    /// shifted by the ratio, so the stripes step sideways from row to row. Vertical mode does the
    /// same along each column.
    /// </summary>
    public static Texture2D CuttingTileVerStyle(Texture2D[] images, int xNum, int yNum, float ratio, bool horizontal, int space, Color spaceColor)
    {
        images = GetResultImages(images);
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < splitImages.Length; i++)
        {
            splitImages[i] = CuttingTile(images[i], xNum, yNum);
            for (int j = 0; j < splitImages[i].Length; j++)
            {
                splitImages[i][j] = SampleSingleImage(splitImages[i][j], space, spaceColor);
            }
        }
        int width = splitImages[0][0].width;
        int height = splitImages[0][0].height;
        int xXum = xNum * 2;
        int yXum = yNum * 2;
        Texture2D result = new Texture2D(xXum * width, yXum * height);
        int select = 0;
        if (horizontal)
        {
            for (int i = 0; i < yXum; i++)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < xXum; j++)
                    {
                        select = j % 2;
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(j * width, i * height, width, height, colors);
                    }
                }
                else
                {
                    for (int j = 0; j < xXum; j++)
                    {
                        // In shifted rows the split first cell (j 0) always comes from images[0],
                        // and the rest alternate from there.
                        select = j % 2;
                        if (j == 0)
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, (int)(width * ratio), height);
                            result.SetPixels((xXum - 1) * width + width - (int)(width * ratio), i * height, (int)(width * ratio), height, colors);
                            colors = splitImages[select][index].GetPixels((int)(width * ratio), 0, width - (int)(width * ratio), height);
                            result.SetPixels(0, i * height, width - (int)(width * ratio), height, colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                            result.SetPixels(j * width - (int)(width * ratio), i * height, width, height, colors);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < xXum; i++)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < yXum; j++)
                    {
                        select = j % 2;
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(i * width, j * height, width, height, colors);
                    }
                }
                else
                {
                    for (int j = 0; j < yXum; j++)
                    {
                        // Same parity rule down the column: rows 0, 2, … read images[0] and rows
                        // 1, 3, … read images[1].
                        select = j % 2;
                        if (j == 0)
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, (int)(height * ratio));
                            result.SetPixels(i * width, (yXum - 1)*height + height - (int)(height * ratio), width, (int)(height * ratio), colors);
                            colors = splitImages[select][index].GetPixels(0, (int)(height * ratio), width, height - (int)(height * ratio));
                            result.SetPixels(i * width, j * height, width, height - (int)(height * ratio), colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                            result.SetPixels(i * width, j * height - (int)(height * ratio), width, height, colors);
                        }
                    }
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// Even bands use a single source throughout, and odd, shifted bands alternate starting with
    /// images[1]. In horizontal mode the plain rows draw from images[1]; in vertical mode the plain
    /// columns draw from images[0].
    /// </summary>
    public static Texture2D CuttingTileSpaceStyle(Texture2D[] images, int xNum, int yNum, float ratio, bool horizontal, int space, Color spaceColor)
    {
        images = GetResultImages(images);
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < splitImages.Length; i++)
        {
            splitImages[i] = CuttingTile(images[i], xNum, yNum);
            for (int j = 0; j < splitImages[i].Length; j++)
            {
                splitImages[i][j] = SampleSingleImage(splitImages[i][j], space, spaceColor);
            }
        }
        int width = splitImages[0][0].width;
        int height = splitImages[0][0].height;
        int xXum = xNum * 2;
        int yXum = yNum * 2;
        Texture2D result = new Texture2D(xXum * width, yXum * height);
        int select = 0;

        if (horizontal)
        {
            for (int i = 0; i < yXum; i++)
            {
                if (i % 2 == 0)
                {
                    // Every plain row in horizontal mode reads images[1].
                    select = 1;
                    for (int j = 0; j < xXum; j++)
                    {
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(j * width, i * height, width, height, colors);
                    }
                }
                else
                {
                    for (int j = 0; j < xXum; j++)
                    {
                        // (j + 1) % 2 gives 1, 0, 1, … so the split wrap cell comes from
                        // images[1].
                        select = (j + 1) % 2;
                        if (j == 0)
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, (int)(width * ratio), height);
                            result.SetPixels((xXum - 1) * width + width - (int)(width * ratio), i * height, (int)(width * ratio), height, colors);
                            colors = splitImages[select][index].GetPixels((int)(width * ratio), 0, width - (int)(width * ratio), height);
                            result.SetPixels(0, i * height, width - (int)(width * ratio), height, colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                            result.SetPixels(j * width - (int)(width * ratio), i * height, width, height, colors);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < xXum; i++)
            {
                if (i % 2 == 0)
                {
                    // Every plain column in vertical mode reads images[0].
                    select = 0;
                    for (int j = 0; j < yXum; j++)
                    {
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(i * width, j * height, width, height, colors);
                    }
                }
                else
                {
                    for (int j = 0; j < yXum; j++)
                    {
                        select = (j + 1) % 2;
                        if (j == 0)
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, (int)(height * ratio));
                            result.SetPixels(i * width, (yXum - 1)*height + height - (int)(height * ratio), width, (int)(height * ratio), colors);
                            colors = splitImages[select][index].GetPixels(0, (int)(height * ratio), width, height - (int)(height * ratio));
                            result.SetPixels(i * width, j * height, width, height - (int)(height * ratio), colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                            result.SetPixels(i * width, j * height - (int)(height * ratio), width, height, colors);
                        }
                    }
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// The plain bands alternate sources cell by cell, and their starting source flips every other
    /// plain band. The shifted bands draw only from images[0].
    /// </summary>
    public static Texture2D CuttingTileOverStyle(Texture2D[] images, int xNum, int yNum, float ratio, bool horizontal, int space, Color spaceColor)
    {
        images = GetResultImages(images);
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < splitImages.Length; i++)
        {
            splitImages[i] = CuttingTile(images[i], xNum, yNum);
            for (int j = 0; j < splitImages[i].Length; j++)
            {
                splitImages[i][j] = SampleSingleImage(splitImages[i][j], space, spaceColor);
            }
        }
        int width = splitImages[0][0].width;
        int height = splitImages[0][0].height;
        int xXum = xNum * 2;
        int yXum = yNum * 2;
        Texture2D result = new Texture2D(xXum * width, yXum * height);
        int select = 0;
        int count = 0;
        if (horizontal)
        {
            for (int i = 0; i < yXum; i++)
            {
                if (i % 2 == 0)
                {
                    count++;
                    for (int j = 0; j < xXum; j++)
                    {
                        // count numbers the plain bands 1, 2, 3, …, and i % 2 is 0 in them. An odd
                        // count gives (j + 1) % 2, which is 1, 0, 1, …, and an even count gives j
                        // % 2, which is 0, 1, 0, …. So rows 0 and 4 start with images[1], and row
                        // 2 starts with images[0].
                        if (count % 2 == 0)
                        {
                            select = (i % 2 + j) % 2;
                        }
                        else
                        {
                            select = (i % 2 + j + 1) % 2;
                        }
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(j * width, i * height, width, height, colors);
                    }
                }
                else
                {
                    select = 1;
                    for (int j = 0; j < xXum; j++)
                    {
                        // select is reset at the start of every pass, so the value assigned before
                        // the loop is never used, and shifted rows read splitImages[0].
                        select = 0;
                        if (j == 0)
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, (int)(width * ratio), height);
                            result.SetPixels((xXum - 1) * width + width - (int)(width * ratio), i * height, (int)(width * ratio), height, colors);
                            colors = splitImages[select][index].GetPixels((int)(width * ratio), 0, width - (int)(width * ratio), height);
                            result.SetPixels(0, i * height, width - (int)(width * ratio), height, colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                            result.SetPixels(j * width - (int)(width * ratio), i * height, width, height, colors);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < xXum; i++)
            {
                if (i % 2 == 0)
                {
                    count++;
                    select = 0;
                    for (int j = 0; j < yXum; j++)
                    {
                        if (count % 2 == 0)
                        {
                            select = (i % 2 + j) % 2;
                        }
                        else
                        {
                            select = (i % 2 + j + 1) % 2;
                        }
                        // Every splitImages array has the same length, xNum × yNum, so an index
                        // drawn against splitImages[0] is valid for either source.
                        int index = Random.Range(0, splitImages[0].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(i * width, j * height, width, height, colors);
                    }
                }
                else
                {
                    select = 1;
                    for (int j = 0; j < yXum; j++)
                    {
                        select = 0;
                        if (j == 0)
                        {
                            // Index ranges are interchangeable here for the same reason: each
                            // source was cut into xNum × yNum cells.
                            int index = Random.Range(0, splitImages[1].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, (int)(height * ratio));
                            result.SetPixels(i * width, (yXum - 1)*height + height - (int)(height * ratio), width, (int)(height * ratio), colors);
                            colors = splitImages[1][index].GetPixels(0, (int)(height * ratio), width, height - (int)(height * ratio));
                            result.SetPixels(i * width, j * height, width, height - (int)(height * ratio), colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[1].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                            result.SetPixels(i * width, j * height - (int)(height * ratio), width, height, colors);
                        }
                    }
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// A checkerboard variant. In horizontal mode the plain rows alternate 0, 1, 0, … by slot and
    /// the shifted rows alternate 1, 0, 1, …, so neighbouring rows start with different sources
    /// before the shift is applied. Vertical mode applies the same pattern down the columns, using
    /// j % 2 and (j + 1) % 2.
    /// </summary>
    public static Texture2D CuttingTileStyle(Texture2D[] images, int xNum, int yNum, float ratio, bool horizontal, int space, Color spaceColor)
    {
        images = GetResultImages(images);
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < splitImages.Length; i++)
        {
            splitImages[i] = CuttingTile(images[i], xNum, yNum);
            for (int j = 0; j < splitImages[i].Length; j++)
            {
                splitImages[i][j] = SampleSingleImage(splitImages[i][j], space, spaceColor);
            }
        }
        int width = splitImages[0][0].width;
        int height = splitImages[0][0].height;
        int xXum = xNum * 2;
        int yXum = yNum * 2;
        Texture2D result = new Texture2D(xXum * width, yXum * height);
        int select = 0;
        if (horizontal)
        {
            for (int i = 0; i < yXum; i++)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < xXum; j++)
                    {
                        // i % 2 is always 0 in this branch, so this reduces to j % 2. In the
                        // odd-row branch it is 1, which gives (j + 1) % 2.
                        select = (i % 2 + j) % 2;
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(j * width, i * height, width, height, colors);
                    }
                }
                else
                {
                    select = 1;
                    for (int j = 0; j < xXum; j++)
                    {
                        // The value assigned just before this loop is replaced on every pass.
                        select = (i % 2 + j) % 2;
                        if (j == 0)
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, (int)(width * ratio), height);
                            result.SetPixels((xXum - 1) * width + width - (int)(width * ratio), i * height, (int)(width * ratio), height, colors);
                            colors = splitImages[select][index].GetPixels((int)(width * ratio), 0, width - (int)(width * ratio), height);
                            result.SetPixels(0, i * height, width - (int)(width * ratio), height, colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                            result.SetPixels(j * width - (int)(width * ratio), i * height, width, height, colors);
                        }
                    }
                }
            }
        }
        else
        {
            for (int i = 0; i < xXum; i++)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < yXum; j++)
                    {
                        // Even columns start with images[0] at the bottom.
                        select = j % 2;
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(i * width, j * height, width, height, colors);
                    }
                }
                else
                {
                    for (int j = 0; j < yXum; j++)
                    {
                        // Odd, shifted columns start with images[1], so the split wrap cell comes
                        // from images[1].
                        select = (j + 1) % 2;
                        if (j == 0)
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, (int)(height * ratio));
                            result.SetPixels(i * width, (yXum - 1)*height + height - (int)(height * ratio), width, (int)(height * ratio), colors);
                            colors = splitImages[select][index].GetPixels(0, (int)(height * ratio), width, height - (int)(height * ratio));
                            result.SetPixels(i * width, j * height, width, height - (int)(height * ratio), colors);
                        }
                        else
                        {
                            int index = Random.Range(0, splitImages[select].Length);
                            Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                            result.SetPixels(i * width, j * height - (int)(height * ratio), width, height, colors);
                        }
                    }
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// Cuts each source into rows of three pieces and stacks the rows into a new texture, mixing
    /// sources piece by piece according to type. Piece widths follow a repeating three-row pattern
    /// of 20/50/30, 30/50/20 and 10/50/40 percent of the width. RectOffset serves only as a
    /// rectangle holder: left is the x position, right the y position, top the width and bottom the
    /// height. The result size adds the border strips to the summed piece sizes, so every pasted
    /// block fits.
    /// </summary>
    public static Texture2D CuttingCrossHorizontal(Texture2D[] images, int repeat, int space, Color spaceColor, int type)
    {
        images = GetResultImages(images);

        Texture2D[][] randomTextures = new Texture2D[images.Length][];
        int width = images[0].width; int height = images[0].height;
        // maxWidth is the sum of the truncated widths of the first row pattern, which can be up to
        // two pixels less than width.
        int maxWidth = (int)(0.2f * width) + (int)(0.5f * width) + (int)(0.3f * width);
        int maxHeight = 0;
        for (int i = 0; i < randomTextures.Length; i++)
        {
            // Each source gets 9 × repeat pieces, that is 3 × repeat rows of three.
            randomTextures[i] = new Texture2D[9 * repeat];
            RectOffset[] rectOffsets = new RectOffset[9 * repeat];
            for (int j = 0; j < 3 * repeat; j++)
            {
                if (j % 3 == 0)
                {
                    // Row j starts at y = j × 0.25 / repeat × height and is 0.25 / repeat × height
                    // tall, or twice that in every third row. Example with repeat 1 and height
                    // 400: the rows start at 0, 100 and 200 with heights 100, 100 and 200,
                    // covering the image exactly. With larger repeat values the double-height rows
                    // overlap the start of the next row.
                    rectOffsets[j * 3] = new RectOffset(0, (int)(j * 0.25f / repeat * height), (int)(0.2f * width), (int)(0.25f / repeat * height));
                    rectOffsets[j * 3 + 1] = new RectOffset((int)(0.2f * width), (int)(j * 0.25f / repeat * height), (int)(0.5f * width), (int)(0.25f / repeat * height));
                    rectOffsets[j * 3 + 2] = new RectOffset((int)(0.7f * width), (int)(j * 0.25f / repeat * height), (int)(0.3f * width), (int)(0.25f / repeat * height));
                }
                else if (j % 3 == 1)
                {
                    rectOffsets[j * 3] = new RectOffset(0, (int)(j * 0.25f / repeat * height), (int)(0.3f * width), (int)(0.25f / repeat * height));
                    rectOffsets[j * 3 + 1] = new RectOffset((int)(0.3f * width), (int)(j * 0.25f / repeat * height), (int)(0.5f * width), (int)(0.25f / repeat * height));
                    rectOffsets[j * 3 + 2] = new RectOffset((int)(0.8f * width), (int)(j * 0.25f / repeat * height), (int)(0.2f * width), (int)(0.25f / repeat * height));
                }
                else
                {
                    rectOffsets[j * 3] = new RectOffset(0, (int)(j * 0.25f / repeat * height), (int)(0.1f * width), (int)(0.5f / repeat * height));
                    rectOffsets[j * 3 + 1] = new RectOffset((int)(0.1f * width), (int)(j * 0.25f / repeat * height), (int)(0.5f * width), (int)(0.5f / repeat * height));
                    rectOffsets[j * 3 + 2] = new RectOffset((int)(0.6f * width), (int)(j * 0.25f / repeat * height), (int)(0.4f * width), (int)(0.5f / repeat * height));
                }
                // Each piece texture is sized by the width and height held in top and bottom, then
                // filled from the same rectangle of the cropped source.
                randomTextures[i][j * 3] = new Texture2D(rectOffsets[j * 3].top, rectOffsets[j * 3].bottom);
                randomTextures[i][j * 3].SetPixels(images[i].GetPixels(rectOffsets[j * 3].left, rectOffsets[j * 3].right, rectOffsets[j * 3].top, rectOffsets[j * 3].bottom));
                randomTextures[i][j * 3].Apply();

                randomTextures[i][j * 3 + 1] = new Texture2D(rectOffsets[j * 3 + 1].top, rectOffsets[j * 3 + 1].bottom);
                randomTextures[i][j * 3 + 1].SetPixels(images[i].GetPixels(rectOffsets[j * 3 + 1].left, rectOffsets[j * 3 + 1].right, rectOffsets[j * 3 + 1].top, rectOffsets[j * 3 + 1].bottom));
                randomTextures[i][j * 3 + 1].Apply();

                randomTextures[i][j * 3 + 2] = new Texture2D(rectOffsets[j * 3 + 2].top, rectOffsets[j * 3 + 2].bottom);
                randomTextures[i][j * 3 + 2].SetPixels(images[i].GetPixels(rectOffsets[j * 3 + 2].left, rectOffsets[j * 3 + 2].right, rectOffsets[j * 3 + 2].top, rectOffsets[j * 3 + 2].bottom));
                randomTextures[i][j * 3 + 2].Apply();

                // Only the first source's row heights are summed, because all sources share one
                // size.
                if (i == 0)
                {
                    maxHeight += rectOffsets[j * 3].bottom;
                }
            }
        }
        // Each row gains space in height from the bottom border that all three pieces receive. Its
        // second and third pieces add space in width from their left borders, which gives 2 ×
        // space across and 3 × repeat × space up.
        Texture2D result = new Texture2D(maxWidth + space * 2, maxHeight + space * 3 * repeat);
        int x = 0; int y = 0;
        // i selects the source of piece j and is recomputed at the top of each pass. The loop
        // bound reads that source's piece count, which is the same for every source.
        for (int i = 0, j = 0; j < randomTextures[i].Length; j++)
        {
            if (type == 0)
            {
                // For type 0, the source switches every six pieces, that is every two rows.
                i = (j / 6) % 2;
            }
            else if (j % 3 == 1)
            {
                // For any other type, the middle piece of each row comes from images[1] and the
                // outer two come from images[0].
                i = 1;
            }
            else
            {
                i = 0;
            }
            // Pieces other than a row's first get the full left-and-bottom border. The first piece
            // gets only a bottom border, so the row's left edge stays flush with the texture edge.
            if (j % 3 != 0)
            {
                randomTextures[i][j] = SampleSingleImage(randomTextures[i][j], space, spaceColor);
            }
            else
            {
                int w = randomTextures[i][j].width;
                int h = randomTextures[i][j].height;
                // The first piece grows by space in height only. The loop paints the bottom space
                // rows, and the image is copied above them.
                Texture2D tempImage = new Texture2D(w, h + space);
                Color[] colors = randomTextures[i][j].GetPixels();
                for (int m = 0; m < space; m++)
                {
                    for (int n = 0; n < w + space; n++)
                    {
                        tempImage.SetPixel(n, m, spaceColor);
                    }
                }
                tempImage.SetPixels(0, space, w, h, colors);
                tempImage.Apply();
                randomTextures[i][j] = tempImage;
            }
            // The bordered piece replaces the entry in randomTextures before its pixels are pasted
            // at the running position (x, y).
            Color[] newColors = randomTextures[i][j].GetPixels();
            int size1 = randomTextures[i][j].width;
            int size2 = randomTextures[i][j].height;
            result.SetPixels(x, y, size1, size2, newColors);
            // After every third piece, x returns to 0 and y climbs by the height of the piece just
            // placed, which is h + space for all three pieces of a row.
            if ((j + 1) % 3 == 0)
            {
                x = 0;
                y += size2;
            }
            else
            {
                x += size1;
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// The transposed counterpart of CuttingCrossHorizontal. Pieces are columns cut into three
    /// vertical segments of 20/50/30, 30/50/20 and 10/50/40 percent of the height, and the column
    /// positions and widths use the same quarter-per-repeat steps along x. Pieces are stacked
    /// upward in each column before moving right. The first piece of a column gets only a left
    /// border and the others the full left-and-bottom border, and type selects sources the same
    /// way.
    /// </summary>
    public static Texture2D CuttingCrossVertical(Texture2D[] images, int repeat, int space, Color spaceColor, int type)
    {
        images = GetResultImages(images);

        Texture2D[][] randomTextures = new Texture2D[images.Length][];
        int width = images[0].width; int height = images[0].height;
        int maxWidth = 0;
        int maxHeight = (int)(0.2f * height) + (int)(0.5f * height) + (int)(0.3f * height);
        for (int i = 0; i < randomTextures.Length; i++)
        {
            randomTextures[i] = new Texture2D[9 * repeat];
            RectOffset[] rectOffsets = new RectOffset[9 * repeat];
            for (int j = 0; j < 3 * repeat; j++)
            {
                if (j % 3 == 0)
                {
                    // Column j starts at x = j × 0.25 / repeat × width and is 0.25 / repeat ×
                    // width wide, or twice that in every third column, with the three segments
                    // stacked from y 0.
                    rectOffsets[j * 3] = new RectOffset((int)(j * 0.25f / repeat * width), 0, (int)(0.25f / repeat * width), (int)(0.2f * height));
                    rectOffsets[j * 3 + 1] = new RectOffset((int)(j * 0.25f / repeat * width), (int)(0.2f * height), (int)(0.25f / repeat * width), (int)(0.5f * height));
                    rectOffsets[j * 3 + 2] = new RectOffset((int)(j * 0.25f / repeat * width), (int)(0.7f * height), (int)(0.25f / repeat * width), (int)(0.3f * height));
                }
                else if (j % 3 == 1)
                {
                    rectOffsets[j * 3] = new RectOffset((int)(j * 0.25f / repeat * width), 0, (int)(0.25f / repeat * width), (int)(0.3f * height));
                    rectOffsets[j * 3 + 1] = new RectOffset((int)(j * 0.25f / repeat * width), (int)(0.3f * height), (int)(0.25f / repeat * width), (int)(0.5f * height));
                    rectOffsets[j * 3 + 2] = new RectOffset((int)(j * 0.25f / repeat * width), (int)(0.8f * height), (int)(0.25f / repeat * width), (int)(0.2f * height));
                }
                else
                {
                    rectOffsets[j * 3] = new RectOffset((int)(j * 0.25f / repeat * width), 0, (int)(0.5f / repeat * width), (int)(0.1f * height));
                    rectOffsets[j * 3 + 1] = new RectOffset((int)(j * 0.25f / repeat * width), (int)(0.1f * height), (int)(0.5f / repeat * width), (int)(0.5f * height));
                    rectOffsets[j * 3 + 2] = new RectOffset((int)(j * 0.25f / repeat * width), (int)(0.6f * height), (int)(0.5f / repeat * width), (int)(0.4f * height));
                }
                randomTextures[i][j * 3] = new Texture2D(rectOffsets[j * 3].top, rectOffsets[j * 3].bottom);
                randomTextures[i][j * 3].SetPixels(images[i].GetPixels(rectOffsets[j * 3].left, rectOffsets[j * 3].right, rectOffsets[j * 3].top, rectOffsets[j * 3].bottom));
                randomTextures[i][j * 3].Apply();

                randomTextures[i][j * 3 + 1] = new Texture2D(rectOffsets[j * 3 + 1].top, rectOffsets[j * 3 + 1].bottom);
                randomTextures[i][j * 3 + 1].SetPixels(images[i].GetPixels(rectOffsets[j * 3 + 1].left, rectOffsets[j * 3 + 1].right, rectOffsets[j * 3 + 1].top, rectOffsets[j * 3 + 1].bottom));
                randomTextures[i][j * 3 + 1].Apply();

                randomTextures[i][j * 3 + 2] = new Texture2D(rectOffsets[j * 3 + 2].top, rectOffsets[j * 3 + 2].bottom);
                randomTextures[i][j * 3 + 2].SetPixels(images[i].GetPixels(rectOffsets[j * 3 + 2].left, rectOffsets[j * 3 + 2].right, rectOffsets[j * 3 + 2].top, rectOffsets[j * 3 + 2].bottom));
                randomTextures[i][j * 3 + 2].Apply();
                if (i == 0)
                {
                    // maxWidth sums the column widths of the first source; the other sources give
                    // the same total.
                    maxWidth += rectOffsets[j * 3].top;
                }
            }
        }
        // Every column adds space in width, for 3 × repeat columns, and its upper two pieces add
        // two borders of height.
        Texture2D result = new Texture2D(maxWidth + space * 3 * repeat, maxHeight + space * 2);
        int x = 0; int y = 0;
        for (int i = 0, j = 0; j < randomTextures[i].Length; j++)
        {
            if (type == 0)
            {
                i = (j / 6) % 2;
            }
            else if (j % 3 == 1)
            {
                i = 1;
            }
            else
            {
                i = 0;
            }
            // The piece at the bottom of each column skips the bottom border, so the columns sit
            // flush with the texture's bottom edge.
            if (j % 3 != 0)
            {
                randomTextures[i][j] = SampleSingleImage(randomTextures[i][j], space, spaceColor);
            }
            else
            {
                int w = randomTextures[i][j].width;
                int h = randomTextures[i][j].height;
                // Width grows by space for the left border, and height is unchanged.
                Texture2D tempImage = new Texture2D(w + space, h);
                Color[] colors = randomTextures[i][j].GetPixels();
                for (int m = 0; m < space; m++)
                {
                    for (int n = 0; n < h; n++)
                    {
                        tempImage.SetPixel(m, n, spaceColor);
                    }
                }
                tempImage.SetPixels(space, 0, w, h, colors);
                tempImage.Apply();
                randomTextures[i][j] = tempImage;
            }
            Color[] newColors = randomTextures[i][j].GetPixels();
            int size1 = randomTextures[i][j].width;
            int size2 = randomTextures[i][j].height;
            result.SetPixels(x, y, size1, size2, newColors);
            // After three pieces, y resets and x moves right by the width of the last piece, which
            // is w + space for every piece of the column.
            if ((j + 1) % 3 == 0)
            {
                y = 0;
                x += size1;
            }
            else
            {
                y += size2;
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// Cuts each source into xNum rows and yNum columns of equal bordered pieces and builds a 2 × 4
    /// grid of them. Each row above the first slides left by another quarter piece, so the rows
    /// step like stairs and wrap around the right edge. Type 0 alternates sources by row; other
    /// types alternate within each row, starting from a source set by the row index.
    /// </summary>
    public static Texture2D CuttingCrossHorStairs(Texture2D[] images, int xNum, int yNum, int space, Color spaceColor, int type)
    {
        images = GetResultImages(images);
        int width = images[0].width;
        int height = images[0].height;
        Texture2D[][] randomTextures = new Texture2D[images.Length][];
        for (int i = 0; i < randomTextures.Length; i++)
        {
            randomTextures[i] = new Texture2D[xNum * yNum];
            RectOffset[] rectOffsets = new RectOffset[xNum * yNum];
            for (int j = 0, sum = xNum * yNum; j < sum; j++)
            {
                // The piece x position steps by width / yNum and the y position by height / xNum,
                // so here yNum counts columns and xNum counts rows.
                rectOffsets[j] = new RectOffset((int)((j % yNum) * 1.0f / yNum * width), (int)((j / yNum) * 1.0f / xNum * height), (int)(1.0f / yNum * width), (int)(1.0f / xNum * height));
                Texture2D tempTexture = new Texture2D(rectOffsets[j].top, rectOffsets[j].bottom);
                tempTexture.SetPixels(images[i].GetPixels(rectOffsets[j].left, rectOffsets[j].right, rectOffsets[j].top, rectOffsets[j].bottom));
                tempTexture.Apply();
                randomTextures[i][j] = SampleSingleImage(tempTexture, space, spaceColor);
            }
        }
        // repeat here is the stair step. Row i is offset by (int)(w × 0.25 × i), for example 25,
        // 50 and 75 pixels for bordered pieces 100 wide.
        int w = randomTextures[0][0].width; int h = randomTextures[0][0].height; int select = 0; float repeat = 0.25f;
        Texture2D result = new Texture2D(w * 2, h * 4);
        for (int i = 0; i < 4; i++)
        {
            // select starts at the row index, so for a non-zero type the toggle gives sources 1, 0
            // in rows 0 and 2 and sources 0, 1 in rows 1 and 3. With type 0, rows 0 and 2 use
            // images[0] and rows 1 and 3 use images[1].
            select = i;
            if (i == 0)
            {
                for (int j = 0; j < 2; j++)
                {
                    if (type == 0)
                    {
                        select = i % 2;
                    }
                    else
                    {
                        select = (select + 1) % 2;
                    }
                    int index = Random.Range(0, randomTextures[select].Length);
                    Color[] colors = randomTextures[select][index].GetPixels(0, 0, w, h);
                    result.SetPixels(j * w, i * h, w, h, colors);
                }
            }
            else
            {
                for (int j = 0; j < 2; j++)
                {
                    if (type == 0)
                    {
                        select = i % 2;
                    }
                    else
                    {
                        select = (select + 1) % 2;
                    }
                    // Example for row 3 with w 100: the shift is 75. The first piece's left 75
                    // columns land at x 125–199, its right 25 columns at x 0–24, and the second
                    // piece starts at x 25.
                    if (j == 0)
                    {
                        int index = Random.Range(0, randomTextures[select].Length);
                        Color[] colors = randomTextures[select][index].GetPixels(0, 0, (int)(w * repeat * i), h);
                        result.SetPixels(w + w - (int)(w * repeat * i), i * h, (int)(w * repeat * i), h, colors);
                        colors = randomTextures[select][index].GetPixels((int)(w * repeat * i), 0, w - (int)(w * repeat * i), h);
                        result.SetPixels(0, i * h, w - (int)(w * repeat * i), h, colors);
                    }
                    else
                    {
                        int index = Random.Range(0, randomTextures[select].Length);
                        Color[] colors = randomTextures[select][index].GetPixels(0, 0, w, h);
                        result.SetPixels(j * w - (int)(w * repeat * i), i * h, w, h, colors);
                    }
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// The column-wise counterpart of CuttingCrossHorStairs, building a 4 × 2 grid. Each column
    /// after the first slides down another quarter piece and wraps at the top. Here xNum counts
    /// columns and yNum counts rows of the cut.
    /// </summary>
    public static Texture2D CuttingCrossVerStairs(Texture2D[] images, int xNum, int yNum, int space, Color spaceColor, int type)
    {
        images = GetResultImages(images);
        int width = images[0].width;
        int height = images[0].height;
        Texture2D[][] randomTextures = new Texture2D[images.Length][];
        for (int i = 0; i < randomTextures.Length; i++)
        {
            randomTextures[i] = new Texture2D[xNum * yNum];
            RectOffset[] rectOffsets = new RectOffset[xNum * yNum];
            for (int j = 0, sum = xNum * yNum; j < sum; j++)
            {
                rectOffsets[j] = new RectOffset((int)((j % xNum) * 1.0f / xNum * width), (int)((j / xNum) * 1.0f / yNum * height), (int)(1.0f / xNum * width), (int)(1.0f / yNum * height));
                Texture2D tempTexture = new Texture2D(rectOffsets[j].top, rectOffsets[j].bottom);
                tempTexture.SetPixels(images[i].GetPixels(rectOffsets[j].left, rectOffsets[j].right, rectOffsets[j].top, rectOffsets[j].bottom));
                tempTexture.Apply();
                randomTextures[i][j] = SampleSingleImage(tempTexture, space, spaceColor);
            }
        }
        int w = randomTextures[0][0].width; int h = randomTextures[0][0].height; int select = 0; float repeat = 0.25f;
        // The output is four bordered pieces wide and two tall, where i indexes columns and j
        // indexes rows.
        Texture2D result = new Texture2D(w * 4, h * 2);
        for (int i = 0; i < 4; i++)
        {
            select = i;
            if (i == 0)
            {
                for (int j = 0; j < 2; j++)
                {
                    if(type == 0)
                    {
                        select = i % 2;
                    }
                    else
                    {
                        select = (select + 1) % 2;
                    }
                    int index = Random.Range(0, randomTextures[select].Length);
                    Color[] colors = randomTextures[select][index].GetPixels(0, 0, w, h);
                    result.SetPixels(i * w, j * h, w, h, colors);
                }
            }
            else
            {
                for (int j = 0; j < 2; j++)
                {
                    if (type == 0)
                    {
                        select = i % 2;
                    }
                    else
                    {
                        select = (select + 1) % 2;
                    }
                    // Example for column 2 with h 100: the shift is 50. The bottom 50 rows of the
                    // first piece go to y 150–199, the rest go to y 0–49, and the second piece
                    // starts at y 50.
                    if (j == 0)
                    {
                        int index = Random.Range(0, randomTextures[select].Length);
                        Color[] colors = randomTextures[select][index].GetPixels(0, 0, w, (int)(h * repeat * i));
                        result.SetPixels(i * w, h + h - (int)(h * repeat * i), w, (int)(h * repeat * i), colors);
                        colors = randomTextures[select][index].GetPixels(0, (int)(h * repeat * i), w, h - (int)(h * repeat * i));
                        result.SetPixels(i * w, 0, w, h - (int)(h * repeat * i), colors);
                    }
                    else
                    {
                        int index = Random.Range(0, randomTextures[select].Length);
                        Color[] colors = randomTextures[select][index].GetPixels(0, 0, w, h);
                        result.SetPixels(i * w, j * h - (int)(h * repeat * i), w, h, colors);
                    }
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        return result;
    }

    /// <summary>
    /// Rotates by a multiple of 90 degrees chosen by integer division of angle: 90–179 gives a
    /// quarter turn, 180–269 a half turn and 270–359 three quarters. Any other value, including
    /// negatives of −90 or below and 360 or more, returns the same texture object and not a copy.
    /// Quarter turns swap width and height, and each case copies pixel by pixel into a new texture
    /// and applies it.
    /// </summary>
    public static Texture2D RotateImage(Texture2D image, int angle)
    {
        int w;
        int h = 0;
        if(angle / 90 == 1)
        {
            w = image.height;
            h = image.width;
            Texture2D result = new Texture2D(w, h);
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    // Source pixel (x, y) lands at (y, sourceWidth − 1 − x), so the source's
                    // bottom edge becomes the result's left edge. For example, in a 4×2 source,
                    // (3, 0) goes to (0, 0) and (0, 0) goes to (0, 3).
                    result.SetPixel(i, j, image.GetPixel(h - 1 - j, i));
                }
            }
            result.Apply();
            return result;
        }
        else if (angle / 90 == 2)
        {
            w = image.width;
            h = image.height;
            Texture2D result = new Texture2D(w, h);
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    // Both axes are mirrored, so (x, y) goes to (width − 1 − x, height − 1 − y).
                    result.SetPixel(i, j, image.GetPixel(w - 1 - i, h - 1 - j));
                }
            }
            result.Apply();
            return result;
        }
        else if(angle / 90 == 3)
        {
            w = image.height;
            h = image.width;
            Texture2D result = new Texture2D(w, h);
            for (int i = 0; i < w; i++)
            {
                for (int j = 0; j < h; j++)
                {
                    // Source pixel (x, y) lands at (sourceHeight − 1 − y, x), so the source's
                    // bottom edge becomes the result's right edge, the reverse of the 90-degree
                    // case.
                    result.SetPixel(i, j, image.GetPixel(j, w - 1 - i));
                }
            }
            result.Apply();
            return result;
        }
        return image;
    }

    /// <summary>
    /// Builds a woven pattern. Each cropped source gives horizontal strips taken from its left
    /// edge, and repeat strips are stacked with spaceColor gaps into a square. Four such squares,
    /// two of them turned a quarter, are then bordered and placed in a 2 × 2 grid. Only the first
    /// source's size is used to size the strips.
    /// </summary>
    public static Texture2D CuttingSquare(Texture2D[] images, int repeat, int space, Color spaceColor, int type)
    {
        images = GetResultImages(images);
        int w;
        int h = 0;
        h = images[0].height;
        // w makes a stack of repeat strips, each h tall with space gaps, exactly square: w = h ×
        // repeat + (repeat − 1) × space. The branches below keep that relation while shrinking h
        // when w is wider than the source.
        w = h * repeat + (repeat - 1) * space;
        if (w > images[0].width)
        {
            // Example: a 500×300 source with repeat 3 and space 10 first gives w = 920, which is
            // too wide. max1 is 300, and 300 + 20 fits in 500, so h becomes 100 and w becomes 320.
            // Only when even that does not fit is h derived from the source width instead.
            int max1 = (int)(images[0].height * 1.0f / repeat) * repeat;
            if (max1 + (repeat - 1) * space > images[0].width)
            {
                h = (int)((images[0].width - (repeat - 1) * space) * 1.0f / repeat);
                w = (h + space) * repeat - space;
            }
            else
            {
                h = (int)(max1 * 1.0f / repeat);
                w = (h + space) * repeat - space;
            }
        }
        // x is how many strips of height h fit up the source, three in the example. All of them
        // are cut, and the stack below cycles through them with j % x when repeat exceeds that
        // count.
        int x = images[0].height / h;
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < images.Length; i++)
        {
            RectOffset[] rectOffsets = new RectOffset[x];
            splitImages[i] = new Texture2D[x];
            for (int j = 0; j < x; j++)
            {
                // Strip j is the w × h block at the left edge, starting h × j pixels up.
                rectOffsets[j] = new RectOffset(0, j * h, w, h);
                Texture2D result = new Texture2D(rectOffsets[j].top, rectOffsets[j].bottom);
                result.SetPixels(images[i].GetPixels(rectOffsets[j].left, rectOffsets[j].right, rectOffsets[j].top, rectOffsets[j].bottom));
                result.Apply();
                splitImages[i][j] = result;
            }
        }
        Texture2D[] resultImages = new Texture2D[images.Length];
        for (int i = 0; i < resultImages.Length; i++)
        {
            resultImages[i] = new Texture2D(w, h * repeat + space * (repeat - 1));
            for (int j = 0; j < repeat; j++)
            {
                Color[] colors = splitImages[i][j % splitImages[i].Length].GetPixels();
                // Strip j sits at y = j × (h + space), and for j above 0 the space rows just below
                // it are painted as the gap. The stack is therefore h × repeat + space × (repeat −
                // 1) tall, which equals w.
                resultImages[i].SetPixels(0, j * (h + space), w, h, colors);
                if (j != 0)
                {
                    for (int y = 0; y < space; y++)
                    {
                        for (int n = 0; n < w; n++)
                        {
                            resultImages[i].SetPixel(n, j * (h + space) - space + y, spaceColor);
                        }
                    }
                }
            }
            resultImages[i].Apply();
        }
        // Quadrant i goes to column i % 2 and row i / 2, so quadrants 0 and 1 form the bottom pair
        // and 2 and 3 the top pair. Quadrants 0 and 3, bottom-left and top-right, are rotated 90
        // degrees to give the crossing weave. Each quadrant is square, so rotation keeps its size,
        // and the border adds space, matching the 2 × side + 2 × space result size.
        Texture2D result1 = new Texture2D(resultImages[0].width * 2 + space * 2, resultImages[0].height * 2 + space * 2);
        int index = 0; int angle = 0;
        for (int i = 0; i < 4; i++)
        {
            angle = (i == 0 || i == 3) ? 90 : 0;
            // Type 0 takes the rotated quadrants from images[1] and the others from images[0]. Any
            // other type takes the bottom pair from images[1] and the top pair from images[0].
            if (type == 0)
            {
                index = ((i == 0 || i == 3) ? 1 : 0);
            }
            else
            {
                index = ((i == 0 || i == 1) ? 1 : 0);
            }
            Texture2D temp = RotateImage(resultImages[index], angle);
            temp = SampleSingleImage(temp, space, spaceColor);
            result1.SetPixels(i % 2 * temp.width, i / 2 * temp.height, temp.width, temp.height, temp.GetPixels());
        }
        result1.Apply();
        result1.anisoLevel = 12;
        return result1;
    }

    /// <summary>
    /// The same woven layout, sized to fit one of yNum equal vertical slices of the source. count =
    /// xNum strips make each square, and strips are cut in one or more square-wide columns from the
    /// leftmost slice.
    /// </summary>
    public static Texture2D CuttingSquare(Texture2D[] images, int xNum, int yNum, int space, Color spaceColor, int type)
    {
        images = GetResultImages(images);
        int w = images[0].width / yNum;
        int h = images[0].height;
        int count = xNum;
        int width = h;
        // width is the strip thickness and imageWidth is the square side. Every branch below keeps
        // imageWidth = width × count + (count − 1) × space.
        int imageWidth = width * count + (count - 1) * space;
        if (imageWidth > w)
        {
            // Example: a 600×300 source with xNum 3, yNum 2 and space 10 gives a slice w of 300.
            // 300 × 3 + 20 is too wide, and max1 + 20 = 320 still exceeds 300, so width becomes
            // floor(280 / 3) = 93 and imageWidth becomes 3 × 103 − 10 = 299.
            int max1 = (int)(images[0].height * 1.0f / count) * count;
            if (max1 + (count - 1) * space > w)
            {
                width = (int)((w - (count - 1) * space) * 1.0f / count);
                imageWidth = (width + space) * count - space;
            }
            else
            {
                width = (int)(max1 * 1.0f / count);
                imageWidth = (width + space) * count - space;
            }
        }
        // x is the number of strips per column times the number of imageWidth-wide columns that
        // fit in the slice. In the example that is 300 / 93 = 3 strips in 300 / 299 = 1 column.
        int x = images[0].height / width;
        x = x * (w / imageWidth);
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < images.Length; i++)
        {
            RectOffset[] rectOffsets = new RectOffset[x];
            splitImages[i] = new Texture2D[x];
            for (int j = 0; j < x; j++)
            {
                // Strip j lies in column j / stripsPerColumn, at x = column × imageWidth, and in
                // row j % stripsPerColumn, at y = row × width.
                rectOffsets[j] = new RectOffset(j / (images[0].height / width) * imageWidth, j % (images[0].height / width) * width, imageWidth, width);
                Texture2D result = new Texture2D(rectOffsets[j].top, rectOffsets[j].bottom);
                result.SetPixels(images[i].GetPixels(rectOffsets[j].left, rectOffsets[j].right, rectOffsets[j].top, rectOffsets[j].bottom));
                result.Apply();
                splitImages[i][j] = result;
            }
        }
        Texture2D[] resultImages = new Texture2D[images.Length];
        for (int i = 0; i < resultImages.Length; i++)
        {
            // Each stack is imageWidth wide and count strips plus count − 1 gaps tall, so it is
            // square, 299×299 in the example.
            resultImages[i] = new Texture2D(imageWidth, width * count + space * (count - 1));
            for (int j = 0; j < count; j++)
            {
                Color[] colors = splitImages[i][j % splitImages[i].Length].GetPixels();
                resultImages[i].SetPixels(0, j * (width + space), imageWidth, width, colors);
                if (j != 0)
                {
                    for (int y = 0; y < space; y++)
                    {
                        for (int n = 0; n < imageWidth; n++)
                        {
                            resultImages[i].SetPixel(n, j * (width + space) - space + y, spaceColor);
                        }
                    }
                }
            }
            resultImages[i].Apply();
        }
        Texture2D result1 = new Texture2D(resultImages[0].width * 2 + space * 2, resultImages[0].height * 2 + space * 2);
        int index = 0; int angle = 0;
        for (int i = 0; i < 4; i++)
        {
            angle = (i == 0 || i == 3) ? 90 : 0;
            if (type == 0)
            {
                index = ((i == 0 || i == 3) ? 1 : 0);
            }
            else
            {
                index = ((i == 0 || i == 1) ? 1 : 0);
            }
            // As in the other overload, quadrants 0 and 3 are turned a quarter and every quadrant
            // gains a left and bottom border before being pasted.
            Texture2D temp = RotateImage(resultImages[index], angle);
            temp = SampleSingleImage(temp, space, spaceColor);
            result1.SetPixels(i % 2 * temp.width, i / 2 * temp.height, temp.width, temp.height, temp.GetPixels());
        }
        result1.Apply();
        result1.anisoLevel = 12;
        return result1;
    }

    /// <summary>
    /// Cuts each source into square cells and borders them. The cell side is the smaller of width /
    /// xNum and height / yNum. A 4 × 4 grid is then filled with random cells in a checkerboard of
    /// images[0] and images[1]. The grid goes to TileUtil.Instance.CaptureImage with target sizes,
    /// and the texture that call returns gets Repeat wrapping.
    /// </summary>
    public static Texture2D CuttingDiamond(Texture2D[] images, int xNum, int yNum, int space, Color spaceColor)
    {
        images = GetResultImages(images);
        int width = (int)(images[0].width * 1.0f / xNum);
        int height = (int)(images[0].height * 1.0f / yNum);
        // Squaring the cell: for example, a 400×300 source with xNum 4 and yNum 2 gives 100 and
        // 150, and both become 100.
        if (width > height)
        {
            width = height;
        }
        else
        {
            height = width;
        }
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < images.Length; i++)
        {
            splitImages[i] = new Texture2D[xNum * yNum];
            for (int y = 0; y < yNum; y++)
            {
                for (int x = 0; x < xNum; x++)
                {
                    // Cells are read from the bottom-left on a grid of the square size, so any
                    // area beyond xNum × side across or yNum × side up is not used.
                    Color[] colors = images[i].GetPixels(width * x, height * y, width, height);
                    splitImages[i][y * xNum + x] = new Texture2D(width, height);
                    splitImages[i][y * xNum + x].SetPixels(colors);
                    splitImages[i][y * xNum + x].Apply();
                    splitImages[i][y * xNum + x] = SampleSingleImage(splitImages[i][y * xNum + x], space, spaceColor);
                }
            }
        }
        // The grid uses the unbordered side length. Each copy below reads the lower-left side ×
        // side block of a bordered cell, which keeps its left and bottom border strips and leaves
        // out its top and right space pixels.
        Texture2D result = new Texture2D(4 * width, 4 * height);
        int select = 0;
        for (int x = 0; x < 4; x++)
        {
            // select starts at x % 2 and flips before each cell. Column 0 therefore reads 1, 0, 1,
            // 0 upward and column 1 reads 0, 1, 0, 1, forming a checkerboard.
            select = x % 2;
            for (int y = 0; y < 4; y++)
            {
                select = (select + 1) % 2;
                int s = x * 4 + y;
                if (s == 1 || s == 2 || s == 4 || s == 7 || s == 8 || s == 11 || s == 13 || s == 14)
                {
                    int index = Random.Range(0, splitImages[select].Length);
                    Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                    result.SetPixels(x * width, y * height, width, height, colors);
                }
                else
                {
                    int index = Random.Range(0, splitImages[select].Length);
                    Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                    result.SetPixels(x * width, y * height, width, height, colors);
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        // The capture sizes are half the grid's sides times √2. For a 400-pixel grid that is
        // (int)(200 × 1.414…) = 282.
        Texture2D resultImage = TileUtil.Instance.CaptureImage(result, (int)((result.width * 0.5f) * Mathf.Sqrt(2.0f)), (int)((result.height * 0.5f) * Mathf.Sqrt(2.0f)), "Diamond");
        resultImage.anisoLevel = 8;
        resultImage.wrapMode = TextureWrapMode.Repeat;
        return resultImage;
    }

    /// <summary>
    /// The cell position chooses the source, with s = x × 4 + y. The eight cells s = 1, 2, 4, 7, 8,
    /// 11, 13, 14, which touch a grid edge but are not corners, draw from images[0]. The four
    /// corners and the centre 2 × 2 block draw from images[1].
    /// </summary>
    public static Texture2D CuttingDiamondII(Texture2D[] images, int xNum, int yNum, int space, Color spaceColor)
    {
        images = GetResultImages(images);
        int width = (int)(images[0].width * 1.0f / xNum);
        int height = (int)(images[0].height * 1.0f / yNum);
        if (width > height)
        {
            width = height;
        }
        else
        {
            height = width;
        }
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < images.Length; i++)
        {
            splitImages[i] = new Texture2D[xNum * yNum];
            for (int y = 0; y < yNum; y++)
            {
                for (int x = 0; x < xNum; x++)
                {
                    Color[] colors = images[i].GetPixels(width * x, height * y, width, height);
                    splitImages[i][y * xNum + x] = new Texture2D(width, height);
                    splitImages[i][y * xNum + x].SetPixels(colors);
                    splitImages[i][y * xNum + x].Apply();
                    splitImages[i][y * xNum + x] = SampleSingleImage(splitImages[i][y * xNum + x], space, spaceColor);
                }
            }
        }
        // As in CuttingDiamond, the grid uses the unbordered side, so each pasted block is the
        // lower-left side × side part of a bordered cell.
        Texture2D result = new Texture2D(4 * width, 4 * height);
        int select = 0;
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                int s = x * 4 + y;
                if (s == 1 || s == 2 || s == 4 || s == 7 || s == 8 || s == 11 || s == 13 || s == 14)
                {
                    select = 0;
                    int index = Random.Range(0, splitImages[select].Length);
                    Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                    result.SetPixels(x * width, y * height, width, height, colors);
                }
                else
                {
                    select = 1;
                    int index = Random.Range(0, splitImages[select].Length);
                    Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                    result.SetPixels(x * width, y * height, width, height, colors);
                }
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        Texture2D resultImage = TileUtil.Instance.CaptureImage(result, (int)((result.width * 0.5f) * Mathf.Sqrt(2.0f)), (int)((result.height * 0.5f) * Mathf.Sqrt(2.0f)), "Diamond");
        resultImage.anisoLevel = 12;
        resultImage.wrapMode = TextureWrapMode.Repeat;
        return resultImage;
    }

    /// <summary>
    /// Only two cells of the centre 2 × 2 block come from images[0], forming one diagonal. With hor
    /// true these are s 6 and 9, that is (1, 2) and (2, 1); otherwise they are s 5 and 10, that is
    /// (1, 1) and (2, 2). Every other cell comes from images[1], and the grid is then captured like
    /// the other diamond layouts.
    /// </summary>
    public static Texture2D CuttingDiamondIII(Texture2D[] images, int xNum, int yNum, int space, Color spaceColor, bool hor)
    {
        images = GetResultImages(images);
        int width = (int)(images[0].width * 1.0f / xNum);
        int height = (int)(images[0].height * 1.0f / yNum);
        if (width > height)
        {
            width = height;
        }
        else
        {
            height = width;
        }
        Texture2D[][] splitImages = new Texture2D[images.Length][];
        for (int i = 0; i < images.Length; i++)
        {
            splitImages[i] = new Texture2D[xNum * yNum];
            for (int y = 0; y < yNum; y++)
            {
                for (int x = 0; x < xNum; x++)
                {
                    Color[] colors = images[i].GetPixels(width * x, height * y, width, height);
                    splitImages[i][y * xNum + x] = new Texture2D(width, height);
                    splitImages[i][y * xNum + x].SetPixels(colors);
                    splitImages[i][y * xNum + x].Apply();
                    splitImages[i][y * xNum + x] = SampleSingleImage(splitImages[i][y * xNum + x], space, spaceColor);
                }
            }
        }
        Texture2D result = new Texture2D(4 * width, 4 * height);
        int select = 0;
        for (int x = 0; x < 4; x++)
        {
            for (int y = 0; y < 4; y++)
            {
                int s = x * 4 + y;
                if (hor)
                {
                    if (s == 6 || s == 9)
                    {
                        select = 0;
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(x * width, y * height, width, height, colors);
                        // continue skips the default placement below, so this cell is not
                        // overwritten by a cell from images[1].
                        continue;
                    }
                }
                else
                {
                    if (s == 5 || s == 10)
                    {
                        select = 0;
                        int index = Random.Range(0, splitImages[select].Length);
                        Color[] colors = splitImages[select][index].GetPixels(0, 0, width, height);
                        result.SetPixels(x * width, y * height, width, height, colors);
                        continue;
                    }
                }

                // Reached for the fourteen cells outside the chosen diagonal.
                select = 1;
                int index1 = Random.Range(0, splitImages[select].Length);
                Color[] colors1 = splitImages[select][index1].GetPixels(0, 0, width, height);
                result.SetPixels(x * width, y * height, width, height, colors1);
            }
        }
        result.Apply();
        result.anisoLevel = 12;
        Texture2D resultImage = TileUtil.Instance.CaptureImage(result, (int)((result.width * 0.5f) * Mathf.Sqrt(2.0f)), (int)((result.height * 0.5f) * Mathf.Sqrt(2.0f)), "Diamond");
        resultImage.anisoLevel = 12;
        resultImage.wrapMode = TextureWrapMode.Repeat;
        return resultImage;
    }

    /// <summary>
    /// Takes one randomly chosen 2:1 cell from each source and adds a border on its left and top.
    /// The resulting array goes to TileUtil.Instance.CaptureImageEx with a square target size and
    /// type, and the returned texture gets Repeat wrapping.
    /// </summary>
    public static Texture2D CuttingPeople(Texture2D[] images, int xNum, int yNum, int space, Color spaceColor, int type)
    {
        images = GetResultImages(images);
        int width = (int)(images[0].width * 1.0f / xNum);
        int height = (int)(images[0].height * 1.0f / yNum);
        // The cell becomes the largest 2:1 rectangle inside the width / xNum by height / yNum
        // slot. For example, a 120×100 slot becomes 120×60, while a 300×100 slot becomes 200×100.
        if (width < 2*height)
        {
            height = (int)(width * 0.5f);
        }
        else
        {
            width = 2*height;
        }
        for (int i = 0; i < images.Length; i++)
        {
            // Random.Range excludes its upper bound, so the slot indices stay inside the xNum ×
            // yNum grid.
            int x = Random.Range(0, xNum);
            int y = Random.Range(0, yNum);
            Color[] colors = images[i].GetPixels(width * x, height * y, width, height);
            // Replacing entries only changes the array returned by GetResultImages. The content is
            // placed at x = space, y = 0, so the border columns sit on the left and the border
            // rows above the content, unlike SampleSingleImage, which borders the bottom.
            images[i] = new Texture2D(width + space, height + space);
            images[i].SetPixels(space, 0, width, height, colors);
            // Each pass paints one top row across the full new width and one left column across
            // the full new height.
            for (int j = 0; j < space; j++)
            {
                for (int a = 0; a < width + space; a++)
                {
                    images[i].SetPixel(a, height + j, spaceColor);
                }
                for (int y1 = 0; y1 < height + space; y1++)
                {
                    images[i].SetPixel(j, y1, spaceColor);
                }
            }
            images[i].Apply();
            images[i].anisoLevel = 12;
        }
        // The target side is height × √2 × 2. For example, a 60-pixel cell height gives (int)169.7
        // = 169.
        Texture2D resultImage = TileUtil.Instance.CaptureImageEx(images, (int)((height) * Mathf.Sqrt(2.0f) * 2), (int)((height) * Mathf.Sqrt(2.0f) * 2), "PeopleEx", type);
        resultImage.anisoLevel = 12;
        resultImage.wrapMode = TextureWrapMode.Repeat;
        return resultImage;
    }
}
