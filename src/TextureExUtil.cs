/*
 * Builds tiled and patterned Unity textures from a source Texture2D by copying pixel blocks:
 * quarter-turn rotation, padding with a solid-colour gap, cutting into sub-tiles, and placing
 * those tiles into a larger texture in several layouts. Most public methods follow the same path:
 * cut or copy pieces with GetPixels, pad each piece with SampleSingleImage, write the pieces into
 * a new texture with SetPixels, then call Apply and set anisoLevel to 12. Several layouts choose
 * pieces with UnityEngine.Random, so two calls with the same input can give different results. The
 * class has no fields, so calls share no state. Two layouts pass their grid to
 * TileUtil.Instance.CaptureImage to produce the returned texture, and three use
 * TextureExExUtil.RotateImage instead of the local RotateImage.
 */
using UnityEngine;

/// <summary>
/// 将一张图片进行裁剪，形成新的图片
/// </summary>
public class TextureExUtil  
{
    /// <summary>
    /// 进行旋转
    /// </summary>
    /// <param name="width"></param>
    /// <param name="height"></param>
    /// <param name="colors"></param>
    /// <returns></returns>
    static Color[] TransformColor(int width, int height, Color[] colors)//只能旋转正方形图片
    {
        //图片旋转
        Color[] colors2 = new Color[colors.Length];
        // Works on flat row-major arrays and uses width as the row stride for both arrays. Output
        // index j*width+i reads input row i, column width-1-j, so rows become columns. For a 3x3
        // array, output index 0 takes input index 2 and output index 1 takes input index 5. The
        // loops cover every element only when width equals height, so callers should pass square
        // blocks.
        for (int j = 0; j < width; j++)
        {
            for (int i = 0; i < height; i++)
            {
                colors2[j * width + i] = colors[i * width + (width - j - 1)];
            }
        }
        return colors2;
    }

    /// <summary>
    /// 图片旋转变换
    /// </summary>
    /// <param name="image"></param>
    /// <param name="angle"></param>
    /// <returns></returns>
    public static Texture2D RotateImage(Texture2D image, int angle)
    {
        // The case is chosen by integer division angle/90: 90–179 gives 1, 180–269 gives 2,
        // 270–359 gives 3. Every other value, including 0, -45 and 360 or more, falls through to
        // the final else.
        int imageW = 0;
        int imageH = 0;
        Texture2D newImage;
        if (angle / 90 == 1)
        {
            // A quarter turn swaps the dimensions, so imageH here holds the source width and
            // imageW holds the source height.
            imageW = image.height;
            imageH = image.width;
            newImage = new Texture2D(imageW, imageH);
            for (int i = 0; i < imageW; i++)
            {
                for (int j = 0; j < imageH; j++)
                {
                    // Output pixel (i, j) reads source pixel (sourceWidth-1-j, i). For a 4x2
                    // source the result is 2x4, output (0,0) reads source (3,0), and output (1,3)
                    // reads source (0,1).
                    newImage.SetPixel(i, j, image.GetPixel(imageH - 1 - j, i));
                }
            }
            // Apply uploads the pixels written by SetPixel to the GPU. Without it, rendering would
            // show the new texture's initial contents.
            newImage.Apply();
            return newImage;
        }
        else if (angle / 90 == 2)
        {
            imageW = image.width;
            imageH = image.height;
            newImage = new Texture2D(imageW, imageH);
            for (int i = 0; i < imageW; i++)
            {
                for (int j = 0; j < imageH; j++)
                {
                    // Both axes are mirrored, so the size is unchanged. For a 4x2 source, output
                    // (0,0) reads source (3,1).
                    newImage.SetPixel(i, j, image.GetPixel(imageW - 1 - i, imageH - 1 - j));
                }
            }
            newImage.Apply();
            return newImage;
        }
        else if (angle / 90 == 3)
        {
            imageW = image.height;
            imageH = image.width;
            newImage = new Texture2D(imageW, imageH);
            for (int i = 0; i < imageW; i++)
            {
                for (int j = 0; j < imageH; j++)
                {
                    // This is the opposite quarter turn to case 1: output (i, j) reads source (j,
                    // sourceHeight-1-i). For a 4x2 source, output (0,0) reads source (0,1).
                    newImage.SetPixel(i, j, image.GetPixel(j, imageW - 1 - i));
                }
            }
            newImage.Apply();
            return newImage;
        }
        else
        {
            // Returns the same object that was passed in, not a copy, so writing to the result
            // also changes the caller's texture.
            return image;
        }
    }
    /// <summary>
    /// 拼接单个图片,设置边界
    /// </summary>
    /// <param name="image"></param>
    /// <returns></returns>
    public static Texture2D SampleSingleImage(Texture2D image, int space, Color spaceColor)
    {
        int w = image.width;
        int h = image.height;
        // The result is space pixels wider and taller than the input. The loops paint only the
        // bottom space rows and the left space columns, and the original is written at (space,
        // space), so the gap is on the bottom and left edges only. Texture y grows upward from the
        // bottom row. Example: a 100x50 input with space 4 gives 104x54, with rows 0–3 and columns
        // 0–3 in spaceColor. With space 0 the result is a plain copy.
        Texture2D spaceImage = new Texture2D(w + space, h + space);
        //原图像素信息
        Color[] originPixels = image.GetPixels();
        //设置纯色背景颜色
        for (int i = 0; i < space; i++)
        {
            for (int j = 0; j < w + space; j++)
            {
                spaceImage.SetPixel(j, i, spaceColor);
            }
            for (int j = 0; j < h + space; j++)
            {
                spaceImage.SetPixel(i, j, spaceColor);
            }
        }
        //将若干个图像素信息添加
        spaceImage.SetPixels(space, space, w, h, originPixels);
        spaceImage.Apply();
        // Every texture returned by this class gets anisotropic filtering level 12.
        spaceImage.anisoLevel = 12;
        return spaceImage;
    }

    /// <summary>
    /// 拼接面积为4个的图片
    /// </summary>
    /// <param name="image">原始图片</param>
    /// <param name="width">图片宽度</param>
    /// <param name="height">图片高度</param>
    /// <param name="space">图片空隙间隔</param>
    /// <param name="spaceColor">空隙颜色</param>
    /// <returns></returns>
    public static Texture2D SampleFourImage( Texture2D image, int width, int height, int space, Color spaceColor)
    {
        //原图像素信息
        Color[] originPixels = image.GetPixels(0,0,width,height);
        // The output is a 2x2 grid of padded cells, each (width+space) by (height+space).
        Texture2D spaceImage = new Texture2D((width + space) * 2, (height + space) * 2);
        for (int j = 0; j < 4; j++)
        {
            // originPixels is replaced on each pass, so the turns accumulate: cell 0 is turned
            // once, cell 1 twice, cell 2 three times, and cell 3 four times, which brings it back
            // to the original orientation.
            originPixels = TransformColor(width, height, originPixels);
            Texture2D texture = new Texture2D(width, height);
            texture.SetPixels(originPixels);
            texture.Apply();
            Texture2D temp=SampleSingleImage(texture, space, spaceColor);
            Color[] tempColors=  temp.GetPixels(0, 0,temp.width,temp.height);
            // j%2 selects the column and j/2 selects the row, so j = 0, 1, 2, 3 go to bottom-left,
            // bottom-right, top-left, top-right. Example: width = height = 64 and space 2 give
            // 66-pixel cells and a 132x132 output, and j = 3 writes at (66, 66).
            spaceImage.SetPixels(j % 2 * (width + space), j / 2 * (height + space), width + space, height + space, tempColors);
        }
        spaceImage.Apply();
        spaceImage.anisoLevel = 12;
        return spaceImage;
    }

    /// <summary>
    /// 填充
    /// </summary>
    /// <param name="image"></param>
    /// <param name="ratio">重叠度</param>
    /// <param name="space"></param>
    /// <param name="spaceColor"></param>
    /// <returns></returns>
    public static Texture2D SingleTileStyle(Texture2D image, float ratio, int space, Color spaceColor)
    {
        #region 竖向除放置
        // Padding first means the gap colour repeats between every copy in the tiled result.
        image = SampleSingleImage(image, space, spaceColor);
        int imageW = image.width;
        int imageH = image.height;
        int max = imageW > imageH ? imageW : imageH;
        // The output width is the number of whole padded widths that fit in twice the longer side.
        // The output height is always an even number of padded heights, so the alternate-band
        // offset repeats cleanly from top to bottom. Example: a padded 104x54 image gives max 104,
        // spaceW = floor(208/104)*104 = 208, and spaceH = floor(208/54*0.5)*2*54 = 1*108 = 108.
        int spaceW = Mathf.FloorToInt((float)(max * 2) / imageW) * imageW;
        int spaceH = Mathf.FloorToInt((float)max * 2 / imageH * 0.5f) * 2 * imageH;
        Texture2D newTexture=new Texture2D(spaceW, spaceH);
        //当重叠度为0或者100%正好是无缝拼接
        if (ratio == 0 || ratio == 1)
        {
            // With a ratio of 0 or 1 every band uses the same x. Coordinates beyond the padded
            // image's size are resolved by that texture's wrap mode, which is how the image
            // repeats across the larger output.
            for (int i = 0; i < newTexture.width; i++)
            {
                for (int j = 0; j < newTexture.height; j++)
                {
                    Color targetColor = image.GetPixel(i % spaceW, j % spaceH);
                    newTexture.SetPixel(i, j, targetColor);
                }
            }
        }
        else
        {
            int k = 0;//计数区分奇偶
            for (int i = 0; i < newTexture.width; i++)
            {
                for (int j = 0; j < newTexture.height; j++)
                {
                    // k is 0 for the first band of imageH rows, 1 for the next, and so on
                    // alternately.
                    k = (j / imageH) % 2;
                    // Odd bands read the source shifted right by imageW*ratio. For example, with
                    // imageW 104 and ratio 0.5, odd bands start 52 pixels into the image, so they
                    // are offset by half a tile against even bands.
                    Color targetColor = image.GetPixel(i % spaceW + (k % 2 == 0 ? 0 : (int)(imageW * ratio)), j % spaceH);
                    newTexture.SetPixel(i, j, targetColor);
                }
            }
        }
        newTexture.Apply();
        newTexture.anisoLevel = 12;
        return newTexture;
        #endregion
    }

    /// <summary>
    /// Splits the image into xNum by yNum pieces of equal size, stored row by row from the bottom
    /// at index j*xNum+i. Piece size is truncated: a 100-pixel width with xNum 3 gives 33-pixel
    /// pieces, so column 99 is never copied.
    /// </summary>
    static Texture2D[] CuttingTile(Texture2D image,int xNum,int yNum)
    {
        Texture2D[] images = new Texture2D[xNum * yNum];
        //切割小块图j行i列
        int w = (int)(image.width * 1.0f / xNum);
        int h = (int)(image.height * 1.0f / yNum);
        for (int j = 0; j < yNum; j++)
        {
            for (int i = 0; i < xNum; i++)
            {
                Color[] colors = image.GetPixels(w * i, h * j , w, h);//x0 ，y0 坐标
                //存每一个（i，j）碎片
                images[j * xNum + i] = new Texture2D(w, h);
                images[j * xNum + i].SetPixels(colors);
                images[j * xNum + i].Apply();
            }
        }
        return images;
    }

    /// <summary>
    /// Returns the bottom-left square whose side is the shorter dimension. A square input is
    /// returned as the same object.
    /// </summary>
    static Texture2D CuttingSquare(Texture2D image)
    {
        if (image.width == image.height) return image;
        int newlength = 0;
        if (image.width > image.height)
            newlength = image.height;
        else 
            newlength = image.width;
        Color[] colors = image.GetPixels(0, 0, newlength, newlength);
        Texture2D texture = new Texture2D(newlength, newlength);
        texture.SetPixels(colors);
        return texture;
    }

    /// <summary>
    /// 切割图形格式,散布
    /// </summary>
    /// <returns></returns>
    public static Texture2D CuttingTileStyle(Texture2D image,int xNum,int yNum,float ratio,bool horizontal, int space, Color spaceColor)
    {
        #region 横向
        //将图片拆成，行x,列y
        //切割图形
        Texture2D[] images = CuttingTile(image, xNum, yNum);  
        // Every piece is padded the same way, so all padded pieces share one size, and piece 0
        // supplies the cell size.
        for (int i = 0; i < images.Length; i++)
        {
            images[i] = SampleSingleImage(images[i], space, spaceColor);
        }
        int endW = images[0].width;
        int endH = images[0].height;
        // The result has twice as many cells as cut pieces in each direction. Example: a 300x200
        // image with xNum 3, yNum 2 and space 4 gives 100x100 pieces, 104x104 cells, and a 6x4
        // grid of 624x416 pixels.
        int endWNum = xNum * 2;
        int endHNum = yNum * 2;
        Texture2D endImage = new Texture2D(endWNum * endW, endHNum * endH);
        if (horizontal)
        {
            // Even rows hold whole cells picked at random. Random.Range with int arguments
            // excludes the upper bound, so any piece index can be chosen.
            for (int j = 0; j < endHNum; j++)
            {
                if (j % 2 == 0)
                {
                    for (int i = 0; i < endWNum; i++)
                    {
                        int rdm = Random.Range(0, images.Length);
                        Color[] colors = images[rdm].GetPixels(0, 0, endW, endH);
                        endImage.SetPixels(i * endW, j * endH, endW, endH, colors);
                    }
                }
                else
                {
                    for (int i = 0; i < endWNum; i++)
                    {
                        // On odd rows the whole row is shifted left by (int)(endW*ratio) and wraps
                        // around. The first piece is split: its left offset columns go to the far
                        // right end of the row, and the rest start at x = 0. Example: endW 104 and
                        // ratio 0.25 give offset 26. The 26 columns land at x = 598, the remaining
                        // 78 at x = 0, and cell 1 starts at 78.
                        if (i == 0)
                        {
                            int rdm = Random.Range(0, images.Length);
                            Color[] colors = images[rdm].GetPixels(0, 0, (int)(endW * ratio), endH);
                            endImage.SetPixels((endWNum-1) *endW + endW - (int)(endW * ratio), j * endH, (int)(endW * ratio), endH, colors);
                            colors = images[rdm].GetPixels((int)(endW * ratio), 0, (endW - (int)(endW * ratio)), endH);
                            endImage.SetPixels(0, j * endH, endW - (int)(endW * ratio), endH, colors);
                        }
                        else
                        {
                            int rdm = Random.Range(0, images.Length);
                            Color[] colors = images[rdm].GetPixels(0, 0, endW, endH);
                            // Each later cell moves left by the same offset. The last cell then
                            // ends just before the wrapped strip written by the i == 0 branch,
                            // leaving no gap.
                            endImage.SetPixels(i * endW - (int)(endW * ratio), j * endH, endW, endH, colors);
                        }
                    }
                }
            }
        }
        #endregion
        else
        {
            // The vertical variant repeats the horizontal logic along columns. Odd columns are
            // shifted down by (int)(endH*ratio), and the bottom part of their first piece wraps to
            // the top.
            for (int i = 0; i < endWNum; i++)
            {
                if (i % 2 == 0)
                {
                    for (int j = 0; j < endHNum; j++)
                    {
                        int rdm = Random.Range(0, images.Length);
                        Color[] colors = images[rdm].GetPixels(0, 0, endW, endH);
                        endImage.SetPixels(i * endW, j * endH, endW, endH, colors);
                    }
                }
                else
                {
                    for (int j = 0; j < endHNum; j++)
                    {
                        if (j == 0)
                        {
                            int rdm = Random.Range(0, images.Length);
                            Color[] colors = images[rdm].GetPixels(0, 0, endW, (int)(endH * ratio));
                            // The bottom offset rows of the chosen piece go to the top of the
                            // column. Its remaining rows start at y = 0.
                            endImage.SetPixels(i * endW, (endHNum - 1) * endH + endH - (int)(endH * ratio), endW, (int)(endH * ratio), colors);
                            colors = images[rdm].GetPixels(0, (int)(endH * ratio), endW, (endH - (int)(endH * ratio)));
                            endImage.SetPixels(i * endW, j * endH, endW, (endH - (int)(endH * ratio)), colors);
                        }
                        else
                        {
                            int rdm = Random.Range(0, images.Length);
                            Color[] colors = images[rdm].GetPixels(0, 0, endW, endH);
                            endImage.SetPixels(i * endW, j * endH - (int)(endH * ratio), endW, endH, colors);
                        }
                    }
                }
            }
        }
        endImage.Apply();
        endImage.anisoLevel = 12;
        return endImage;
    }

    /// <summary>
    /// Makes a 2x2 checkerboard from two versions of the square crop, each padded with the gap
    /// colour.
    /// </summary>
    public static Texture2D SingleReverseTile(Texture2D image, int space, Color spaceColor)
    {
        //切割成一个正方形
        Texture2D images = CuttingSquare(image);
        //旋转两张
        Texture2D[] texture2Ds = new Texture2D[2];
        for (int i = 0; i < texture2Ds.Length; i++)
        {
            // Index 0 is passed angle 180 and index 1 is passed angle 360.
            texture2Ds[i] = TextureExExUtil.RotateImage(images, 180 * i + 180);
            texture2Ds[i] = SampleSingleImage(texture2Ds[i], space, spaceColor);
        }
        int width = texture2Ds[0].width;
        int height = texture2Ds[0].height;
        int w = 2;
        int h = 2;
        Texture2D endTexture = new Texture2D(w * width, h * height);
        // Row 0 places versions 0 then 1. Row 1 uses 1-x to swap them, so matching versions sit on
        // a diagonal.
        for (int y = 0; y < h; y++)
        {
            if (y % 2 == 0)
            {
                for (int x = 0; x < w; x++)
                {
                    Color[] originColors = texture2Ds[x].GetPixels(0, 0, width, height);
                    endTexture.SetPixels(x * width, y * height, width, height, originColors);
                }
            }
            else
            {
                for (int x = 0; x < w; x++)
                {
                    Color[] originColors = texture2Ds[1 - x].GetPixels(0, 0, width, height);
                    endTexture.SetPixels(x * width, y * height, width, height, originColors);
                }
            }
        }
        endTexture.Apply();
        endTexture.anisoLevel = 12;
        return endTexture;
    }

    /// <summary>
    /// Uses the same checkerboard layout as SingleReverseTile, but builds the two versions from
    /// angles 90 and 360.
    /// </summary>
    public static Texture2D SingleSlopTile(Texture2D image, int space, Color spaceColor)
    {
        //切割成一个正方形
        Texture2D images = CuttingSquare(image);
        //旋转两张,顺逆
        Texture2D[] texture2Ds = new Texture2D[2];
        for (int i = 0; i < texture2Ds.Length; i++)
        {
            // Index 0 is passed 90 and index 1 is passed 360.
            texture2Ds[i] = TextureExExUtil.RotateImage(images, 270 * i + 90);
            texture2Ds[i] = SampleSingleImage(texture2Ds[i], space, spaceColor);
        }
        int width = texture2Ds[0].width;
        int height = texture2Ds[0].height;
        int w = 2;
        int h = 2;
        Texture2D endTexture = new Texture2D(w * width, h * height);
        for (int y = 0; y < h; y++)
        {
            if (y % 2 == 0)
            {
                for (int x = 0; x < w; x++)
                {
                    Color[] originColors = texture2Ds[x].GetPixels(0, 0, width, height);
                    endTexture.SetPixels(x * width, y * height, width, height, originColors);
                }
            }
            else
            {
                for (int x = 0; x < w; x++)
                {
                    Color[] originColors = texture2Ds[1 - x].GetPixels(0, 0, width, height);
                    endTexture.SetPixels(x * width, y * height, width, height, originColors);
                }
            }
        }
        endTexture.Apply();
        endTexture.anisoLevel = 12;
        return endTexture;
    }

    /// <summary>
    /// Fills a 2x2 grid with four versions of the square crop made from different angles.
    /// </summary>
    public static Texture2D SingleRotateTile(Texture2D image, int space, Color spaceColor)
    {
        //切割成一个正方形
        Texture2D images = CuttingSquare(image);
        //旋转4张
        Texture2D[] texture2Ds = new Texture2D[4];
        // Cell y*h+x takes nums in order: bottom-left 270, bottom-right 180, top-left 0, top-right
        // 90.
        int[] nums = new int[] { 270, 180, 0, 90 };
        for (int i = 0; i < texture2Ds.Length; i++)
        {
            texture2Ds[i] = TextureExExUtil.RotateImage(images, nums[i]);
            texture2Ds[i] = SampleSingleImage(texture2Ds[i], space, spaceColor);
        }
        int width = texture2Ds[0].width;
        int height = texture2Ds[0].height;
        int w = 2;
        int h = 2;
        Texture2D endTexture = new Texture2D(w * width, h * height);
        for (int y = 0; y < h; y++)
        {
            for (int x = 0; x < w; x++)
            {
                Color[] originColors = texture2Ds[y*h+x].GetPixels(0, 0, width, height);
                endTexture.SetPixels(x * width, y * height, width, height, originColors);
            }
        }
        endTexture.Apply();
        endTexture.anisoLevel = 12;
        return endTexture;
    }

    public static Texture2D CuttingDiamond(Texture2D image, int xNum, int yNum, int space, Color spaceColor)
    {
        #region 切割小块
        //切割小块图j行i列
        int w = (int)(image.width * 1.0f / xNum);
        // The cell size is forced square by taking the smaller of w and h. For example, a 400x200
        // image with xNum 4 and yNum 4 gives w 100 and h 50, so both become 50.
        int h = (int)(image.height * 1.0f / yNum);
        //切割成1：1的碎片
        if (w > h) w = h;
        else h = w;
        // Pieces are read from w*i, h*j using the square size, so only part of each grid cell of
        // the image is sampled.
        Texture2D[] images = new Texture2D[xNum * yNum];
        for (int j = 0; j < yNum; j++)
        {
            for (int i = 0; i < xNum; i++)
            {
                Color[] colors = image.GetPixels(w * i, h * j, w, h);//x0 ，y0 坐标
                //存每一个（i，j）碎片
                images[j * xNum + i] = new Texture2D(w, h);
                images[j * xNum + i].SetPixels(colors);
                images[j * xNum + i].Apply();
                // Padding makes each piece (w+space) square. The grid later copies only its
                // bottom-left w by h block, which keeps the bottom and left gap and drops the top
                // rows and right columns.
                images[j * xNum + i] = SampleSingleImage(images[j * xNum + i], space, spaceColor);
            }
        }
        #endregion 切割小块结束
        // The grid is 4 by 4 cells. The loops fill the bottom two rows (i) across all four columns
        // (j), and each cell also writes a partner cell in the top half.
        Texture2D gridImage = new Texture2D(4 * w , 4 * h);
        for (int j = 0; j < 4; j++)
        {
            for (int i = 0; i < 2; i++)
            {
                int rdm = Random.Range(0, images.Length);
                Color[] colors = images[rdm].GetPixels(0, 0, w, h);
                gridImage.SetPixels(j * w, i * h, w, h, colors);
                int indexW = 0;
                int indexH = 0;
                // The partner column maps j 0, 1, 2, 3 to 2, 3, 0, 1, and the partner row maps i
                // 0, 1 to 2, 3. Example: cell (0, 1) at (0, h) has its partner at (2w, 3h).
                indexW = j % 2 == 0 ? 2 - j : 4 - j;
                indexH = i % 2 == 0 ? 2 - i : 4 - i;
                int index = j * 2 + i;
                // index is j*2+i. For index 1, 2, 4 and 7 the partner repeats the same piece. For
                // the other four the partner gets a separately chosen random piece.
                if (index == 1 || index == 2 || index == 4 || index == 7)
                {
                    gridImage.SetPixels(indexW * w, indexH * h, w, h, colors);
                }
                else
                {
                    rdm = Random.Range(0, images.Length);
                    colors = images[rdm].GetPixels(0, 0, w, h);
                    gridImage.SetPixels(indexW * w, indexH * h, w, h, colors);
                }
            }
        }
        gridImage.Apply();
        gridImage.anisoLevel = 12;
        // The requested size is the grid size times √2/2. For example, a 400-pixel grid gives
        // (int)(400*0.707) = 282.
        Texture2D endImage = TileUtil.Instance.CaptureImage(gridImage, (int)(gridImage.width * 0.5f * Mathf.Sqrt(2)), (int)(gridImage.height * 0.5f * Mathf.Sqrt(2)), "Diamond");
        endImage.anisoLevel = 12;
        // Repeat wrap mode makes UV coordinates outside 0–1 sample the texture again instead of
        // clamping at the edge.
        endImage.wrapMode = TextureWrapMode.Repeat;
        return endImage;
    }

    public static Texture2D CuttingPeople(Texture2D image, int xNum, int yNum, int space, Color spaceColor)
    {
        #region 切割小块
        //切割小块图j行i列
        int w = (int)(image.width * 1.0f / xNum);
        int h = (int)(image.height * 1.0f / yNum);
        // The piece is forced to a 2:1 width-to-height ratio within the cell. A 100x80 cell gives
        // h 50, and a 100x40 cell gives w 80.
        if (w < 2 * h) h = (int)(w * 0.5f);
        else w = 2 * h;
        // One cell is picked at random, and that single piece is the only source for the result.
        int randW = Random.Range(0, xNum);
        int randH = Random.Range(0, yNum);

        Color[] colors = image.GetPixels(w * randW, h * randH, w, h);//x0 ，y0 坐标
        //存每一个（i，j）碎片
        image = new Texture2D(w + space, h + space);
        // The piece is written at (space, 0), so this gap lies on the left edge and across the top
        // rows h to h+space-1. SampleSingleImage, by contrast, pads the bottom and left.
        image.SetPixels(space, 0, w, h, colors);
        //设置纯色背景颜色
        for (int i = 0; i < space; i++)
        {
            for (int j = 0; j < w + space; j++)
            {
                image.SetPixel(j, h+i, spaceColor);
            }
            for (int j = 0; j < h + space; j++)
            {
                image.SetPixel(i, j, spaceColor);
            }
        }
        image.Apply();
        image.anisoLevel = 12;
        #endregion 切割小块结束
        // The requested capture is square with side h*√2*2. For example, h 50 gives 141.
        Texture2D endImage = TileUtil.Instance.CaptureImage(image, (int)(h * Mathf.Sqrt(2) * 2), (int)(h * Mathf.Sqrt(2) * 2), "People");
        endImage.anisoLevel = 12;
        endImage.wrapMode = TextureWrapMode.Repeat;
        return endImage;
    }

    /// <summary>
    /// 竖向十字切割，追加每张图之间的间隔，可选
    /// </summary>
    /// <param name="image"></param>
    /// <param name="repeat"></param>
    /// <param name="space"></param>
    /// <param name="spaceColor"></param>
    /// <returns></returns>
    public static Texture2D CuttingCrossHorizontal(Texture2D image, int repeat, int space, Color spaceColor)
    {
        // Cuts the image into horizontal bands of three pieces each and rebuilds them with gaps.
        // RectOffset fields are used here as left = x, right = y, top = width, bottom = height.
        int w = image.width;
        int h = image.height;
        // Each fraction is truncated separately, so the total can be a pixel or two less than w.
        // For example, w 101 gives 20+50+30 = 100.
        int endW = (int)(0.2f * w) + (int)(0.5f * w) + (int)(0.3f * w);
        int endH = 0;
        Texture2D[] images = new Texture2D[9 * repeat];
        RectOffset[] recs = new RectOffset[9 * repeat];
        // Band i starts at y = (i-1)*0.25/repeat*h. Bands cycle through width splits 0.2/0.5/0.3,
        // 0.3/0.5/0.2 and 0.1/0.5/0.4, and every third band is twice as tall. With h 400 and
        // repeat 1, the bands are y 0 (height 100), y 100 (height 100) and y 200 (height 200),
        // covering all 400 rows.
        for (int i = 1; i <= 3 * repeat; i++)
        {
            if (i % 3 == 1)
            {
                recs[(i - 1) * 3] = new RectOffset(0, (int)((i - 1) * 0.25f / repeat * h), (int)(0.2f * w), (int)(0.25f / repeat * h));
                recs[(i - 1) * 3 + 1] = new RectOffset((int)(0.2f * w), (int)((i - 1) * 0.25f / repeat * h), (int)(0.5f * w), (int)(0.25f / repeat * h));
                recs[(i - 1) * 3 + 2] = new RectOffset((int)(0.7f * w), (int)((i - 1) * 0.25f / repeat * h), (int)(0.3f * w), (int)(0.25f / repeat * h));
            }
            else if (i % 3 == 2)
            {
                recs[(i - 1) * 3] = new RectOffset(0, (int)((i - 1) * 0.25f / repeat * h), (int)(0.3f * w), (int)(0.25f / repeat * h));
                recs[(i - 1) * 3 + 1] = new RectOffset((int)(0.3f * w), (int)((i - 1) * 0.25f / repeat * h), (int)(0.5f * w), (int)(0.25f / repeat * h));
                recs[(i - 1) * 3 + 2] = new RectOffset((int)(0.8f * w), (int)((i - 1) * 0.25f / repeat * h), (int)(0.2f * w), (int)(0.25f / repeat * h));
            }
            else
            {
                recs[(i - 1) * 3] = new RectOffset(0, (int)((i - 1) * 0.25f / repeat * h), (int)(0.1f * w), (int)(0.5f / repeat * h));
                recs[(i - 1) * 3 + 1] = new RectOffset((int)(0.1f * w), (int)((i - 1) * 0.25f / repeat * h), (int)(0.5f * w), (int)(0.5f / repeat * h));
                recs[(i - 1) * 3 + 2] = new RectOffset((int)(0.6f * w), (int)((i - 1) * 0.25f / repeat * h), (int)(0.4f * w), (int)(0.5f / repeat * h));
            }
            // The piece texture is sized from top (width) and bottom (height), matching the
            // GetPixels block that fills it.
            images[(i - 1) * 3] = new Texture2D(recs[(i - 1) * 3].top, recs[(i - 1) * 3].bottom);
            images[(i - 1) * 3].SetPixels(image.GetPixels(recs[(i - 1) * 3].left, recs[(i - 1) * 3].right, recs[(i - 1) * 3].top, recs[(i - 1) * 3].bottom));
            images[(i - 1) * 3].Apply();
            images[(i - 1) * 3 + 1] = new Texture2D(recs[(i - 1) * 3 + 1].top, recs[(i - 1) * 3 + 1].bottom);
            images[(i - 1) * 3 + 1].SetPixels(image.GetPixels(recs[(i - 1) * 3 + 1].left, recs[(i - 1) * 3 + 1].right, recs[(i - 1) * 3 + 1].top, recs[(i - 1) * 3 + 1].bottom));
            images[(i - 1) * 3 + 1].Apply();
            images[(i - 1) * 3 + 2] = new Texture2D(recs[(i - 1) * 3 + 2].top, recs[(i - 1) * 3 + 2].bottom);
            images[(i - 1) * 3 + 2].SetPixels(image.GetPixels(recs[(i - 1) * 3 + 2].left, recs[(i - 1) * 3 + 2].right, recs[(i - 1) * 3 + 2].top, recs[(i - 1) * 3 + 2].bottom));
            images[(i - 1) * 3 + 2].Apply();
            // All three pieces of a band share one height, so adding the first piece's height
            // gives the total height of the bands.
            endH += recs[(i - 1) * 3].bottom;
        }
        // The extra width covers the gap added to the second and third pieces of a band. The extra
        // height covers one gap per band. Example: w 100, h 400, repeat 1 and space 2 give a
        // 104x406 texture.
        Texture2D endTexture = new Texture2D(endW + space * 2, endH + space * 3 * repeat);
        int curentW = 0;
        int currentH = 0;
        for (int i = 0; i < images.Length; i++)
        {
            // The second and third pieces get the full bottom and left gap. The first piece gets
            // only a bottom strip, so each band's width grows by exactly 2*space. With w 100 and
            // space 2, the widths 20, 52 and 32 sum to 104.
            if (i % 3 != 0)
            {
                images[i] = SampleSingleImage(images[i], space, spaceColor);
            }
            else
            {
                int imageW = images[i].width;
                int imageH = images[i].height;
                Texture2D newTexture2d = new Texture2D(imageW, imageH + space);
                //原图像素信息
                Color[] originPixels = images[i].GetPixels();
                //设置纯色背景颜色
                for (int j = 0; j < space; j++)
                {
                    for (int t = 0; t < imageW + space; t++)
                    {
                        newTexture2d.SetPixel(t, j, spaceColor);
                    }
                }
                //将若干个图像素信息添加
                newTexture2d.SetPixels(0, space, imageW, imageH, originPixels);
                newTexture2d.Apply();
                images[i] = newTexture2d;
            }
            // Pieces are placed left to right. After every third piece the cursor returns to x = 0
            // and moves up by that piece's height, which includes the gap, to start the next band.
            Color[] tempColors = images[i].GetPixels();
            int tempW = images[i].width;
            int tempH = images[i].height;
            endTexture.SetPixels(curentW, currentH, tempW, tempH, tempColors);
            if ((i + 1) % 3 == 0)
            {
                curentW = 0;
                currentH += tempH;
            }
            else
            {
                curentW += tempW;
            }
        }
        endTexture.Apply();
        endTexture.anisoLevel = 12;
        return endTexture;
    }
    /// <summary>
    /// 横向十字切割，追加每张图之间的间隔，可选
    /// </summary>
    /// <param name="image"></param>
    /// <param name="repeat"></param>
    /// <param name="space"></param>
    /// <param name="spaceColor"></param>
    /// <returns></returns>
    public static Texture2D CuttingCrossVertical(Texture2D image, int repeat, int space, Color spaceColor)
    {   
        // This is the column version of CuttingCrossHorizontal. Vertical bands are cut at x =
        // (i-1)*0.25/repeat*w, and each band is split by height into the same three fraction
        // patterns.
        int w = image.width;
       int h = image.height;
        int endW = 0;
        int endH = (int)(0.2f * h) + (int)(0.5f * h) + (int)(0.3f * h);
 
        Texture2D[] images = new Texture2D[9 * repeat];
        RectOffset[] recs = new RectOffset[9 * repeat];
        for (int i = 1; i <= 3 * repeat; i++)
        {
            if (i % 3 == 1)
            {
                // RectOffset is again used as x, y, width, height. The height split 0.2/0.5/0.3
                // starts at y 0, 0.2h and 0.7h.
                recs[(i - 1) * 3] = new RectOffset((int)((i - 1) * 0.25f / repeat * w), 0, (int)(0.25f / repeat * w), (int)(0.2f * h));
                recs[(i - 1) * 3 + 1] = new RectOffset((int)((i - 1) * 0.25f / repeat * w), (int)(0.2f * h), (int)(0.25f / repeat * w), (int)(0.5f * h));
                recs[(i - 1) * 3 + 2] = new RectOffset((int)((i - 1) * 0.25f / repeat * w), (int)(0.7f * h), (int)(0.25f / repeat * w), (int)(0.3f * h));
            }
            else if (i % 3 == 2)
            {
                recs[(i - 1) * 3] = new RectOffset((int)((i - 1) * 0.25f / repeat * w), 0, (int)(0.25f / repeat * w), (int)(0.3f * h));
                recs[(i - 1) * 3 + 1] = new RectOffset((int)((i - 1) * 0.25f / repeat * w), (int)(0.3f * h), (int)(0.25f / repeat * w), (int)(0.5f * h));
                recs[(i - 1) * 3 + 2] = new RectOffset((int)((i - 1) * 0.25f / repeat * w), (int)(0.8f * h), (int)(0.25f / repeat * w), (int)(0.2f * h));
            }
            else
            {
                recs[(i - 1) * 3] = new RectOffset((int)((i - 1) * 0.25f / repeat * w), 0, (int)(0.5f / repeat * w), (int)(0.1f * h));
                recs[(i - 1) * 3 + 1] = new RectOffset((int)((i - 1) * 0.25f / repeat * w), (int)(0.1f * h), (int)(0.5f / repeat * w), (int)(0.5f * h));
                recs[(i - 1) * 3 + 2] = new RectOffset((int)((i - 1) * 0.25f / repeat * w), (int)(0.6f * h), (int)(0.5f / repeat * w), (int)(0.4f * h));
            }
            images[(i - 1) * 3] = new Texture2D(recs[(i - 1) * 3].top, recs[(i - 1) * 3].bottom);
            images[(i - 1) * 3].SetPixels(image.GetPixels(recs[(i - 1) * 3].left, recs[(i - 1) * 3].right, recs[(i - 1) * 3].top, recs[(i - 1) * 3].bottom));
            images[(i - 1) * 3].Apply();
            images[(i - 1) * 3 + 1] = new Texture2D(recs[(i - 1) * 3 + 1].top, recs[(i - 1) * 3 + 1].bottom);
            images[(i - 1) * 3 + 1].SetPixels(image.GetPixels(recs[(i - 1) * 3 + 1].left, recs[(i - 1) * 3 + 1].right, recs[(i - 1) * 3 + 1].top, recs[(i - 1) * 3 + 1].bottom));
            images[(i - 1) * 3 + 1].Apply();
            images[(i - 1) * 3 + 2] = new Texture2D(recs[(i - 1) * 3 + 2].top, recs[(i - 1) * 3 + 2].bottom);
            images[(i - 1) * 3 + 2].SetPixels(image.GetPixels(recs[(i - 1) * 3 + 2].left, recs[(i - 1) * 3 + 2].right, recs[(i - 1) * 3 + 2].top, recs[(i - 1) * 3 + 2].bottom));
            images[(i - 1) * 3 + 2].Apply();
            // Pieces in a band share one width, so this sums the band widths.
            endW += recs[(i - 1) * 3].top;
        }
        // The extra height covers the gaps on the upper two pieces of a column, and the extra
        // width covers one gap per band.
        Texture2D endTexture = new Texture2D(endW + space * 3 * repeat, endH + space * 2 );
        int curentW = 0;
        int currentH = 0;
        for (int i = 0; i < images.Length; i++)
        {
            if (i % 3 != 0)
            {
                images[i] = SampleSingleImage(images[i], space, spaceColor);
            }
            else
            {
                int imageW = images[i].width;
                int imageH = images[i].height;
                // The first piece of each band gets only a left strip of gap, so the column height
                // grows by exactly 2*space.
                Texture2D newTexture2d = new Texture2D(imageW +space , imageH);
                //原图像素信息
                Color[] originPixels = images[i].GetPixels();
                //设置纯色背景颜色
                for (int j = 0; j < space; j++)
                {
                    for (int t = 0; t < imageH; t++)
                    {
                        newTexture2d.SetPixel(j, t, spaceColor);
                    }
                }
                //将若干个图像素信息添加
                newTexture2d.SetPixels(space, 0 , imageW, imageH, originPixels);
                newTexture2d.Apply();
                images[i] = newTexture2d;
            }
            Color[] tempColors = images[i].GetPixels();
            int tempW = images[i].width;
            int tempH = images[i].height;
            endTexture.SetPixels(curentW, currentH, tempW, tempH, tempColors);
            // Pieces stack bottom to top. After every third piece the cursor returns to y = 0 and
            // moves right by that piece's width.
            if ((i + 1) % 3 == 0)
            {
                currentH = 0;
                curentW += tempW;
            }
            else
            {
                currentH += tempH;
            }
        }
        endTexture.Apply();
        endTexture.anisoLevel = 12;
        return endTexture;
    }

    /// <summary>
    /// 横向十字锯齿切割，追加每张图之间的间隔，可选
    /// </summary>
    /// <param name="image"></param>
    /// <param name="xNum"></param>
    /// <param name="yNum"></param>
    /// <param name="space"></param>
    /// <param name="spaceColor"></param>
    /// <returns></returns>
    public static Texture2D CuttingCrossHorStairs(Texture2D image, int xNum, int yNum, int space, Color spaceColor)
    {
        int w = image.width;
        int h = image.height;
        Texture2D[] images = new Texture2D[xNum * yNum];
        RectOffset[] recs = new RectOffset[xNum * yNum];
        // The piece index uses yNum as the column count: x comes from i%yNum over yNum, and y
        // comes from i/yNum over xNum. Example: w 300, h 200, xNum 2 and yNum 3 give 100x100
        // pieces, and piece 4 starts at (100, 100).
        for (int i = 0,num = xNum * yNum; i < num; i++)
        {
            recs[i] = new RectOffset((int)((i % yNum) * 1.0f / yNum * w), (int)((i/yNum) * 1.0f / xNum * h), (int)(1.0f /yNum * w), (int)(1.0f / xNum * h));
            images[i] = new Texture2D(recs[i].top, recs[i].bottom);
            images[i].SetPixels(image.GetPixels(recs[i].left, recs[i].right, recs[i].top, recs[i].bottom));
            images[i].Apply();
            images[i] = SampleSingleImage(images[i], space, spaceColor);
        }
        int imageW = images[0].width;
        int imageH = images[0].height;
        // Each row above the first shifts by a further 20% of a cell.
        float indexX = 0.2f;
        // The output is 2 cells wide and 5 cells tall. Row 0 is unshifted.
        Texture2D endImage = new Texture2D(imageW * 2, imageH * 5);
        for(int j=0;j<5;j++)
        {
            if (j == 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    int rdm = Random.Range(0, images.Length);
                    Color[] colors = images[rdm].GetPixels(0, 0, imageW, imageH);
                    endImage.SetPixels(i * imageW, j * imageH, imageW, imageH, colors);
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    if (i == 0)
                    {
                        // Row j shifts left by (int)(imageW*0.2*j). With imageW 104, rows 1 to 4
                        // shift by 20, 41, 62 and 83 pixels. The left offset columns of the first
                        // piece wrap to the right end at x = 2*imageW - offset.
                        int rdm = Random.Range(0, images.Length);
                        Color[] colors = images[rdm].GetPixels(0, 0, (int)(imageW * indexX*j), imageH);
                        endImage.SetPixels(imageW + imageW - (int)(imageW * indexX*j), j * imageH, (int)(imageW * indexX*j), imageH, colors);
                        colors = images[rdm].GetPixels((int)(imageW * indexX*j), 0, (imageW- (int)(imageW * indexX*j)), imageH);
                        endImage.SetPixels(0, j * imageH, imageW - (int)(imageW * indexX*j), imageH, colors);
                    }
                    else
                    {
                        int rdm = Random.Range(0, images.Length);
                        Color[] colors = images[rdm].GetPixels(0, 0, imageW, imageH);
                        // The second cell starts at imageW - offset and ends where the wrapped
                        // strip begins.
                        endImage.SetPixels(i * imageW - (int)(imageW * indexX*j), j * imageH, imageW, imageH, colors);
                    }
                }
            }
        }
        endImage.Apply();
        endImage.anisoLevel = 12;
        return endImage;
    }
    /// <summary>
    /// 竖向十字锯齿切割，追加每张图之间的间隔，可选
    /// </summary>
    /// <param name="image"></param>
    /// <param name="xNum"></param>
    /// <param name="yNum"></param>
    /// <param name="space"></param>
    /// <param name="spaceColor"></param>
    /// <returns></returns>
    public static Texture2D CuttingCrossVerStairs(Texture2D image, int xNum, int yNum, int space, Color spaceColor)
    {
        int w = image.width;
        int h = image.height;
        Texture2D[] images = new Texture2D[xNum * yNum];
        RectOffset[] recs = new RectOffset[xNum * yNum];
        for (int i = 0, num = xNum * yNum; i < num; i++)
        {
            // Here x comes from i%xNum and y from i/xNum, so xNum is the column count.
            recs[i] = new RectOffset((int)((i % xNum) * 1.0f / xNum * w), (int)((i / xNum) * 1.0f / yNum * h), (int)(1.0f / xNum * w), (int)(1.0f / yNum * h));
            images[i] = new Texture2D(recs[i].top, recs[i].bottom);
            images[i].SetPixels(image.GetPixels(recs[i].left, recs[i].right, recs[i].top, recs[i].bottom));
            images[i].Apply();
            images[i] = SampleSingleImage(images[i], space, spaceColor);
        }
        int imageW = images[0].width;
        int imageH = images[0].height;
        float indexX = 0.2f;
        // The output is 5 cells wide and 2 tall. The stair pattern runs along columns j, and each
        // column after the first shifts down by (int)(imageH*0.2*j).
        Texture2D endImage = new Texture2D(imageW * 5, imageH * 2);
        for (int j = 0; j < 5; j++)
        {
            if (j == 0)
            {
                for (int i = 0; i < 2; i++)
                {
                    int rdm = Random.Range(0, images.Length);
                    Color[] colors = images[rdm].GetPixels(0, 0, imageW, imageH);
                    endImage.SetPixels(j * imageW, i * imageH, imageW, imageH, colors);
                }
            }
            else
            {
                for (int i = 0; i < 2; i++)
                {
                    if (i == 0)
                    {
                        int rdm = Random.Range(0, images.Length);
                        Color[] colors = images[rdm].GetPixels(0, 0, imageW, (int)(imageH * indexX * j));
                        // The bottom offset rows of the first piece are written at the top of the
                        // column, at y = 2*imageH - offset. The rest of that piece starts at y =
                        // 0.
                        endImage.SetPixels(j * imageW, imageH + imageH - (int)(imageH * indexX * j), imageW, (int)(imageH * indexX * j), colors);
                        colors = images[rdm].GetPixels(0, (int)(imageH * indexX * j), imageW, (imageH - (int)(imageH * indexX * j)));
                        endImage.SetPixels(j * imageW, 0, imageW, imageH - (int)(imageH * indexX * j), colors);
                    }
                    else
                    {
                        int rdm = Random.Range(0, images.Length);
                        Color[] colors = images[rdm].GetPixels(0, 0, imageW, imageH);
                        endImage.SetPixels(j * imageW, i * imageH - (int)(imageH * indexX * j), imageW, imageH, colors);
                    }
                }
            }
        }
        endImage.Apply();
        endImage.anisoLevel = 12;
        return endImage;
    }
    /// <summary>
    /// 沿正方形平铺，追加每张图之间的间隔，可选
    /// </summary>
    /// <param name="image"></param>
    /// <param name="repeat"></param>
    /// <param name="space"></param>
    /// <param name="spaceColor"></param>
    /// <returns></returns>
    public static Texture2D CuttingSquare(Texture2D image, int repeat, int space, Color spaceColor)
    {
        // Finds a square size getside and a strip length longside so that repeat squares plus
        // repeat-1 gaps fit across the image width. Starting with getside equal to the image
        // height keeps longside equal to getside*repeat + space*(repeat-1), and both adjusted
        // branches keep that relation too.
        int longside;
        int getside=0;
        getside = image.height;
        longside = getside * repeat + (repeat-1)*space;
        if (longside > image.width)
        {
            // When the strip is too wide, the height is first rounded down to a multiple of
            // repeat. Example: a 300x200 image with repeat 2 and space 4 gives longside 404 > 300.
            // newInt1 is 200, and 204 fits, so getside becomes 100 and longside (104)*2-4 = 204.
            int newInt1 = (int)(image.height * 1.0f / repeat) * repeat;
            if (newInt1 + (repeat-1) * space > image.width)
            {
                // If that still does not fit, the available width minus the gaps is divided evenly
                // among the squares.
                getside = (int)((image.width - (repeat - 1) * space) * 1.0f / repeat);
                longside =(getside+space)*repeat-space;
            }
            else
            {
                getside =(int)(newInt1 * 1.0f / repeat);
                longside = (getside+space) * repeat-space;
            }
        }
        // Counts how many strips of height getside fit in the image. In the example that is 2
        // strips of 204x100, read from x = 0 upward.
        int newInt = image.height / getside;//切割多少个高度
        Texture2D[] newTexture = new Texture2D[newInt];
        RectOffset[] recOffsets = new RectOffset[newInt];
        for (int i = 0; i < newInt; i++)
        {
            recOffsets[i] = new RectOffset(0,i * getside,longside,getside );
            newTexture[i] = new Texture2D(recOffsets[i].top, recOffsets[i].bottom);
            newTexture[i].SetPixels(image.GetPixels(recOffsets[i].left, recOffsets[i].right, recOffsets[i].top, recOffsets[i].bottom));
            newTexture[i].Apply();
        }
        // Strips are stacked with space-row gaps. Because longside equals getside*repeat +
        // space*(repeat-1), this texture is always square. In the example it is 204x204.
        Texture2D endTexture = new Texture2D(longside, getside * repeat + space*(repeat-1));
        for (int i = 0; i < repeat; i++)
        {
            // Taking i modulo the strip count reuses strips from the bottom again when repeat is
            // larger than the number that were cut.
            Color[] colors = newTexture[i%newTexture.Length].GetPixels();
            endTexture.SetPixels(0, i * (getside+space), longside, getside, colors);
            // The gap rows sit just below each strip after the first. For i = 1 in the example,
            // these are rows 100–103, and the strip starts at 104.
            if (i != 0)
            {
                for (int j = 0; j < space; j++)
                {
                    for (int t = 0; t < longside ; t++)
                    {
                        endTexture.SetPixel(t, i * (getside+space) - space +j ,spaceColor);
                    }
                }
            }
        }
        endTexture.Apply();
        // The final texture is 2x2 padded copies of the square block. In the example that is
        // 204*2+8 = 416, matching two 208-pixel padded cells.
        Texture2D endTexture1 = new Texture2D(endTexture.width * 2+space*2, endTexture.height * 2+space*2);
        for (int i = 0; i < 4; i++)
        {
            // Cells 0 and 3 (bottom-left and top-right) are passed 90, and cells 1 and 2 are
            // passed 0, so diagonal cells alternate orientation. The block is square, so a quarter
            // turn keeps its size.
            Texture2D centexture = TextureExUtil.RotateImage(endTexture, (i == 0 || i == 3) ? 90 : 0);
            centexture = TextureExUtil.SampleSingleImage(centexture, space, spaceColor);
            endTexture1.SetPixels(i % 2 * centexture.width, i / 2 * centexture.height, centexture.width, centexture.height, centexture.GetPixels());
        }
        endTexture1.Apply();
        endTexture1.anisoLevel = 12;
        return endTexture1;
    }

    /// <summary>
    /// 沿正方形平铺，追加每张图之间的间隔，可选
    /// </summary>
    /// <param name="image"></param>
    /// <param name="xNum"></param>
    /// <param name="yNum"></param>
    /// <param name="space"></param>
    /// <param name="spaceColor"></param>
    /// <returns></returns>
    public static Texture2D CuttingSquare(Texture2D image,int xNum,int yNum, int space, Color spaceColor)
    {
        int longside;
        int getside = 0;
        // The image is treated as yNum vertical columns of width wide, and xNum plays the role of
        // repeat. The fitting rules below match the other overload, applied to the column width
        // instead of the image width.
        int wide = image.width / yNum;
        int high = image.height;
        int repeat = xNum;
        getside = high;
        longside = getside * repeat + (repeat - 1) * space;
        if (longside > wide)
        {
            int newInt1 = (int)(high * 1.0f / repeat) * repeat;
            if (newInt1 + (repeat - 1) * space > wide)
            {
                getside = (int)((wide - (repeat - 1) * space) * 1.0f / repeat);
                longside = (getside + space) * repeat - space;
            }
            else
            {
                getside = (int)(newInt1 * 1.0f / repeat);
                longside = (getside + space) * repeat - space;
            }
        }
        // The strip count is strips per column times columns that hold a full strip. Example: a
        // 600x200 image with xNum 2, yNum 2 and space 4 gives wide 300, getside 100 and longside
        // 204, so 2 rows times 1 column gives 2 strips.
        int newInt = image.height / getside * (wide/longside);//切割多少个高度
        Texture2D[] newTexture = new Texture2D[newInt];
        RectOffset[] recOffsets = new RectOffset[newInt];
        for (int i = 0; i < newInt; i++)
        {
            // i / rowsPerColumn picks the strip's column, offset by longside. i % rowsPerColumn
            // picks its row, offset by getside.
            recOffsets[i] = new RectOffset(i / (image.height / getside) * longside, i % (image.height / getside) * getside, longside, getside);
            newTexture[i] = new Texture2D(recOffsets[i].top, recOffsets[i].bottom);
            newTexture[i].SetPixels(image.GetPixels(recOffsets[i].left, recOffsets[i].right, recOffsets[i].top, recOffsets[i].bottom));
            newTexture[i].Apply();
        }
        Texture2D endTexture = new Texture2D(longside, getside * repeat + space * (repeat - 1));
        for (int i = 0; i < repeat; i++)
        {
            Color[] colors = newTexture[i % newTexture.Length].GetPixels();
            endTexture.SetPixels(0, i * (getside + space), longside, getside, colors);
            if (i != 0)
            {
                for (int j = 0; j < space; j++)
                {
                    for (int t = 0; t < longside; t++)
                    {
                        endTexture.SetPixel(t, i * (getside + space) - space + j, spaceColor);
                    }
                }
            }
        }
        endTexture.Apply();
        Texture2D endTexture1 = new Texture2D(endTexture.width * 2 + space * 2, endTexture.height * 2 + space * 2);
        for (int i = 0; i < 4; i++)
        {
            // The assembly from here on is the same as in the other overload: cells 0 and 3 are
            // passed 90, cells 1 and 2 are passed 0, and each cell is padded and placed on a 2x2
            // grid.
            Texture2D centexture = TextureExUtil.RotateImage(endTexture, (i == 0 || i == 3) ? 90 : 0);
            centexture = TextureExUtil.SampleSingleImage(centexture, space, spaceColor);
            endTexture1.SetPixels(i % 2 * centexture.width, i / 2 * centexture.height, centexture.width, centexture.height, centexture.GetPixels());
        }
        endTexture1.Apply();
        endTexture1.anisoLevel = 12;
        return endTexture1;
    }
}
