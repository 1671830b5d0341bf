/*
 * Exercises the counter image and the image download and load paths. Each test gets a fresh home
 * folder with Downloads, set through HOME, and captures both console streams to check logged
 * errors. The file picker's answer is fed in on standard input.
 */
using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using BigGustave;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UIElements;
using Xunit;

public class CounterTests
{
    readonly Scene scene = new Scene();
    /// <summary>
    /// Under the build folder, so deleting it in the constructor only touches test data.
    /// </summary>
    readonly string home = Path.Combine(AppContext.BaseDirectory, "home");
    readonly StringWriter output = new StringWriter();

    public CounterTests()
    {
        if (Directory.Exists(home)) Directory.Delete(home, true);
        Directory.CreateDirectory(Path.Combine(home, "Downloads"));
        Environment.SetEnvironmentVariable("HOME", home);
        Console.SetOut(output);
        Console.SetError(output);
    }

    // A 3x2 PNG with a colour of its own at each pixel
    string MakePng()
    {
        var builder = PngBuilder.Create(3, 2, true);
        for (int i = 0; i < 6; i++)
        {
            // Pixel i gets R = i*40, G = 200, B = i and A = 255 - i, so every pixel differs; for
            // example, i = 4 lands at (1, 1) as 160,200,4,251.
            builder.SetPixel(new Pixel((byte)(i * 40), 200, (byte)i, (byte)(255 - i), false), i % 3, i / 3);
        }
        var path = Path.Combine(home, "in.png");
        File.WriteAllBytes(path, builder.Save());
        return path;
    }

    static string Pixels(string path)
    {
        var png = Png.Open(File.ReadAllBytes(path));
        // Gives "3x2" followed by r,g,b,a for each pixel, row by row, so two files compare equal
        // only if sizes and all pixels match.
        return $"{png.Width}x{png.Height} " + string.Join(" ", Enumerable.Range(0, png.Width * png.Height).Select(i => png.GetPixel(i % png.Width, i / png.Width)).Select(p => $"{p.R},{p.G},{p.B},{p.A}"));
    }

    /// <summary>
    /// The file-browser stub reads this one line as the chosen path.
    /// </summary>
    void Answer(string path) => Console.SetIn(new StringReader(path + "\n"));

    [Fact]
    public void RectMovesToWholeNumbersAndSizes()
    {
        // Expects the position cut toward zero, 10.7 to 10 and -3.2 to -3, while the size keeps
        // 64.5.
        scene.Send("Counter_control 10.7 -3.2 128 64.5");
        Assert.Equal((new Vector2(10, -3), new Vector2(128, 64.5f)), (scene.counterImage.rectTransform.localPosition, scene.counterImage.rectTransform.sizeDelta));
    }

    [Fact]
    public void PickedPngBecomesSpriteAndUnreadablePathIsLogged()
    {
        Answer(MakePng());
        scene.Send("Counter_pick");
        var sprite = scene.counterImage.sprite;
        Assert.Equal(new Rect(0, 0, 3, 2), sprite.rect);

        Answer(Path.Combine(home, "missing.png"));
        scene.Send("Counter_pick");
        // A path that cannot be read leaves the earlier sprite in place and logs a message naming
        // the file.
        Assert.Same(sprite, scene.counterImage.sprite);
        Assert.Contains("missing.png", output.ToString());
    }

    [Theory]
    [InlineData("Counter_download", "counterTexture", "counter.png")]
    [InlineData("Card_download", "cardTexture", "card.png")]
    public void DownloadWritesTheTextureAsPng(string button, string texture, string file)
    {
        // The scene's render textures are blank, so the downloader's texture field is replaced by
        // the decoded PNG before the button is pressed.
        var request = UnityWebRequestTexture.GetTexture(MakePng());
        request.SendWebRequest();
        Scene.Set(scene.downloader, texture, DownloadHandlerTexture.GetContent(request));

        scene.Send(button);
        Assert.Equal(Pixels(Path.Combine(home, "in.png")), Pixels(Path.Combine(home, "Downloads", file)));
    }

    [Fact]
    public async Task LoadImgGivesChosenPngOrLogsNothingChosen()
    {
        Answer(MakePng());
        Assert.Equal(new Rect(0, 0, 3, 2), (await new LoadImg().OpenFileBrowserAsync()).sprite.rect);

        // An empty answer gives the default StyleBackground and the logged "No file selected"
        // error.
        Answer("");
        Assert.Equal(default(StyleBackground), await new LoadImg().OpenFileBrowserAsync());
        Assert.Contains("File browser error: No file selected", output.ToString());
    }
}
