/*
 * Runs the main loop and draws the game into the console through two off-screen grids of 150 by 45
 * cells, each holding a symbol and foreground and background colors. The loop calls fixed ticks at
 * the TPS rate and tick plus render at the FPS rate, sleeping until the next deadline. A frame is
 * drawn only after RequestRender: the other grid is cleared, the scene fills it through the static
 * Add methods, and only cells that differ from the previous frame are written to the console.
 * GetParsingInfFromScreen reads the grid back, which movement uses for collision.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Numerics;
using System.Runtime.InteropServices;
using System.Threading;

namespace Game.Managers;

/// <summary>
/// A struct holding array references, so copies share the same cells; every array is indexed [y,
/// x].
/// </summary>
public struct SConsoleBuffer
{
    public readonly char[,] Symbols;
    public readonly ConsoleColor[,] FGColor;
    public readonly ConsoleColor[,] BGColor;

    public SConsoleBuffer(int width, int height)
    {
        // Rows come first, so height is the first dimension.
        Symbols = new char[height, width];
        FGColor = new ConsoleColor[height, width];
        BGColor = new ConsoleColor[height, width];
    }
}

public class AWindowManager
{
    public static AWindowManager GetInstance { get; private set; } = null!;

    [DllImport("kernel32.dll")]
    private static extern IntPtr GetConsoleWindow();
    
    [DllImport("user32.dll")]
    private static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);

    private AGameManager GameManager;
    private bool bIsRunning;

    /// <summary>
    /// Starts true so the first frame is drawn.
    /// </summary>
    private static bool bNeedRendering = true;

    /// <summary>
    /// Elapsed Stopwatch ticks times the first factor gives seconds, times the second gives
    /// milliseconds.
    /// </summary>
    private readonly float Clock_1DFrequency = 1f / Stopwatch.Frequency;
    private readonly float Clock_1000DFrequency = 1000f / Stopwatch.Frequency;
    /// <summary>
    /// These are periods in Stopwatch ticks between updates, not rates.
    /// </summary>
    private long Clock_MaxTPS;
    private long Clock_MaxFPS;
    private float Clock_MaxDT;

    private const uint BufferCount = 2;
    public const int BufferWidth = 150;
    public const int BufferHeight = 45;
    /// <summary>
    /// Index of the grid currently being drawn into and read back.
    /// </summary>
    private static uint LastBufferIndex = 0;
    private static SConsoleBuffer[] ConsoleBuffers = new SConsoleBuffer[BufferCount];

    /// <summary>
    /// Keyed by map ID, not path, so two paths sharing an ID both draw the first file loaded.
    /// </summary>
    private static Dictionary<string, string[]> MapsCache = [];

    public AWindowManager()
    {
        // The constructor registers itself, so both new and CreateInstance set the singleton.
        GetInstance = this;

        // Both rates must be positive; zero throws DivideByZeroException in the integer division.
        OnTPSUpdated(Globals.GameMaxTPS);
        OnFPSUpdated(Globals.GameMaxFPS);

        ConsoleBuffers[0] = new SConsoleBuffer(BufferWidth, BufferHeight);
        ConsoleBuffers[1] = new SConsoleBuffer(BufferWidth, BufferHeight);

        // Set console and buffer sizes to our buffer dimensions to ensure consistent rendering
        try
        {
            Console.SetWindowSize(BufferWidth, BufferHeight);
            Console.SetBufferSize(BufferWidth, BufferHeight);
        }
        catch
        {
            // On some platforms/terminals SetWindowSize may not be supported; ignore error
        }

        // Afficher la fenêtre de la console (utile si lancée via VS Code / conhost désactivé)
        if (OperatingSystem.IsWindows())
            ShowWindow(GetConsoleWindow(), 3); // SW_MAXIMIZE

        // Both grids start identical, so the first frame writes only cells that differ from a
        // blank white-on-black grid.
        ClearBuffer(ref ConsoleBuffers[0]);
        ClearBuffer(ref ConsoleBuffers[1]);
    }

    public static AWindowManager CreateInstance()
    {
        if (GetInstance == null)
        {
            AWindowManager instance = new();
            GetInstance = instance;
            return instance;
        }
        else
            return GetInstance;
    }

    public void Run()
    {
        Console.Title = "UltimateMomoSimulator";

        GameManager = AGameManager.CreateInstance();
        // The game manager switches to the startup scene before the loop starts; Run then blocks
        // until Stop.
        GameManager.OnInitialize();

        // Keeps a second Run call from starting another loop while one is active.
        if (!bIsRunning)
            GameLoop();
    }

    /// <summary>
    /// Ends the game loop after the current frame, so Run returns.
    /// </summary>
    public void Stop()
    {
        // The flag is checked at the top of each iteration, so the current frame finishes first.
        bIsRunning = false;
    }

    private void GameLoop()
    {
        bIsRunning = true;

        Stopwatch gameTimer = new();
        gameTimer.Start();

        long lastTick = gameTimer.ElapsedTicks;
        long tpsTimer = lastTick;
        long fpsTimer = lastTick;

        long currentTick = 0;
        long deltaTicks = 0;

        while (bIsRunning)
        {
            currentTick = gameTimer.ElapsedTicks;
            deltaTicks = currentTick - lastTick;
            lastTick = currentTick;

            float dt = deltaTicks * Clock_1DFrequency;
            // dt is in seconds and capped at one frame period; at 60 FPS a 0.5 s stall yields
            // 1/60.
            Globals.Internal_SetDT(dt > Clock_MaxDT ? Clock_MaxDT : dt);

            // Deadlines are set from the current tick, so late updates are not made up: at 20 TPS
            // a 120 ms stall gives one FixedTick, not two.
            if (currentTick >= tpsTimer)
            {
                FixedTick();
                tpsTimer = currentTick + Clock_MaxTPS;
            }
            if (currentTick >= fpsTimer)
            {
                Tick();
                // Tick runs before RenderTick so a frame shows the state updated in the same pass.
                RenderTick();
                fpsTimer = currentTick + Clock_MaxFPS;
            }

            // Sleeps until the earlier deadline, waking about 1 ms early; e.g. 7.6 ms left gives
            // Sleep(6), and 2 ms or less only yields with Sleep(0).
            long remainingTicks = Math.Min(tpsTimer, fpsTimer) - currentTick;
            if (remainingTicks > 0)
            {
                double msRemaining = remainingTicks * Clock_1000DFrequency;

                if (msRemaining > 2.0)
                    Thread.Sleep((int)msRemaining - 1);
                else
                    Thread.Sleep(0);
            }
        }
    }

    public void OnTPSUpdated(int InMaxTPS)
    {
        // For a Stopwatch frequency of 10,000,000 and 60 TPS this is 166,666 ticks.
        Clock_MaxTPS = Stopwatch.Frequency / InMaxTPS;
    }

    public void OnFPSUpdated(int InMaxFPS)
    {
        Clock_MaxFPS = Stopwatch.Frequency / InMaxFPS;
        // The largest dt allowed, in seconds: one frame at the target FPS.
        Clock_MaxDT = 1f / InMaxFPS;
    }

    public static void RequestRender()  // Inside Update
    {
        // Any code that changes what is visible calls this; the flag is shared by all callers.
        bNeedRendering = true;
    }

    private void RenderTick()
    {
        if (!bNeedRendering)
            return;

        // Alternates 0, 1, 0, so the grid drawn into is the one from two frames back, cleared
        // first.
        LastBufferIndex = (LastBufferIndex + 1) % BufferCount;
        ClearBuffer(ref ConsoleBuffers[LastBufferIndex]);
        // The scene's static Add calls target LastBufferIndex, so the index must switch before
        // this call.
        GameManager.RenderTick();

        DrawCurrentBuffer();
        Console.CursorVisible = false;

        // Cleared after drawing, so a RequestRender made during the scene's render pass is lost.
        bNeedRendering = false;
    }

    private void FixedTick()
    {
        GameManager.FixedTick();
    }

    private void Tick()
    {
        GameManager.Tick();
    }

    /// <summary>
    /// Resets every cell to a space, white on black, the same baseline as FillColorFromSymbol's
    /// fallback.
    /// </summary>
    private static void ClearBuffer(ref SConsoleBuffer buf)
    {
        int height = buf.Symbols.GetLength(0);
        int width = buf.Symbols.GetLength(1);

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                buf.Symbols[y, x] = ' ';
                buf.FGColor[y, x] = ConsoleColor.White;
                buf.BGColor[y, x] = ConsoleColor.Black;
            }
        }
    }

    public static void AddMapToBuffer(string InMapPath, string InMapID, bool bColorReplacement = true, bool transparent = false)
    {
        if (string.IsNullOrWhiteSpace(InMapPath))
            return;

        // The file is checked before the cache, so a missing file draws nothing even when its ID
        // is cached.
        if (!File.Exists(InMapPath))
            return;

        string[] lines;

        if (MapsCache.TryGetValue(InMapID, out var cachedMapLines))
            lines = cachedMapLines;
        else
        {
            string[] loadedLines = File.ReadAllLines(InMapPath);
            MapsCache.Add(InMapID, loadedLines);
            lines = loadedLines;
        }

        // The map is drawn from the top-left corner, and rows past 45 or columns past 150 are
        // clipped.
        for (int y = 0; y < lines.Length && y < BufferHeight; y++)
        {
            string line = lines[y];

            for (int x = 0; x < line.Length && x < BufferWidth; x++)
            {
                // With transparency, cells marked Transparent in ParsingMap keep what is below.
                if (transparent && Globals.ParsingMap.TryGetValue(line[x], out var entry) && entry.Transparent)
                    continue;
                // Each character gets its ParsingMap colors when replacement is on.
                AddSymbolsToBuffer(line[x], new Vector2(x, y), bColorReplacement);
            }
        }
    }

    public static void AddStringToBuffer(int x, int y, string content, bool bColorReplacement = true)
    {
        for (int i = 0; i < content.Length; i++)
            AddSymbolsToBuffer(content[i], new Vector2(x + i, y), bColorReplacement);
    }

    public static void AddSymbolsToBuffer(char Symbol, Vector2 Position, bool bColorReplacement = true)
    {
        // MathF.Round rounds halves to even, so 2.5 becomes 2 and 3.5 becomes 4.
        int x = (int)MathF.Round(Position.X);
        int y = (int)MathF.Round(Position.Y);

        // Cells off the grid are ignored without error.
        if (x < 0 || y < 0 || x >= BufferWidth || y >= BufferHeight)
            return;

        ConsoleBuffers[LastBufferIndex].Symbols[y, x] = Symbol;

        // With replacement, unlisted symbols get white on black; without it, the default colors
        // are passed and left unwritten, so the cell keeps its existing colors.
        if (bColorReplacement)
        {
            FillColorFromSymbol(Symbol, out var fgColor, out var bgColor);
            AddSymbolsToBuffer(Symbol, Position, fgColor, bgColor);
        }
        else
        {
            AddSymbolsToBuffer(Symbol, Position, Globals.DefaultFGColor, Globals.DefaultBGColor);
        }
    }

    public static void AddSymbolsToBuffer(char Symbol, Vector2 Position, ConsoleColor FGColor, ConsoleColor BGColor)
    {
        int x = (int)MathF.Round(Position.X);
        int y = (int)MathF.Round(Position.Y);

        if (x < 0 || y < 0 || x >= BufferWidth || y >= BufferHeight)
            return;

        ref SConsoleBuffer buf = ref ConsoleBuffers[LastBufferIndex];

        buf.Symbols[y, x] = Symbol;

        // Default colors mean "leave unchanged", so this method cannot set a cell to a color equal
        // to the default.
        if (FGColor != Globals.DefaultFGColor)
            buf.FGColor[y, x] = FGColor;

        if (BGColor != Globals.DefaultBGColor)
            buf.BGColor[y, x] = BGColor;
    }

    private static void FillColorFromSymbol(char Symbol, out ConsoleColor FGColor, out ConsoleColor BGColor)
    {
        if (Globals.ParsingMap.TryGetValue(Symbol, out var colors))
        {
            FGColor = colors.Item1;
            BGColor = colors.Item2;
        }
        else
        {
            FGColor = ConsoleColor.White;
            BGColor = ConsoleColor.Black;
        }
    }

    private void DrawCurrentBuffer()
    {
        SConsoleBuffer lastBuffer = ConsoleBuffers[LastBufferIndex];
        // Adding BufferCount before subtracting keeps the unsigned value from wrapping: index 0
        // gives (0+2-1)%2 = 1.
        uint prevIndex = (LastBufferIndex + BufferCount - 1) % BufferCount;
        SConsoleBuffer prevBuffer = ConsoleBuffers[prevIndex];

        int height = lastBuffer.Symbols.GetLength(0);
        int width = lastBuffer.Symbols.GetLength(1);

        for (int y = 0; y < height; y++)
        {
            for (int x = 0; x < width; x++)
            {
                char symbol = lastBuffer.Symbols[y, x];
                ConsoleColor fg = lastBuffer.FGColor[y, x];
                ConsoleColor bg = lastBuffer.BGColor[y, x];

                // Only draw if different from previous frame
                if (symbol != prevBuffer.Symbols[y, x] ||
                    fg != prevBuffer.FGColor[y, x] ||
                    bg != prevBuffer.BGColor[y, x])
                {
                    Console.SetCursorPosition(x, y);

                    // Colors are set only when they differ, which saves console calls for runs of
                    // same-colored cells.
                    if (Console.ForegroundColor != fg)
                        Console.ForegroundColor = fg;
                    if (Console.BackgroundColor != bg)
                        Console.BackgroundColor = bg;

                    Console.Write(symbol);
                    // Keep real cursor pinned to top-left to avoid visible underscore
                    Console.SetCursorPosition(0, 0);
                }
            }
        }
    }

    /// <summary>
    /// Looks up the already drawn symbol in ParsingMap; cells off screen or not listed give white over
    /// black with bIsWalkable true. The flag is the entry's Transparent field: true blocks movement.
    /// </summary>
    public static (ConsoleColor FGColor, ConsoleColor BGColor, bool bIsWalkable) GetParsingInfFromScreen(int x, int y)
    {
        (ConsoleColor FGColor, ConsoleColor BGColor, bool bIsWalkable) parsingInf = (ConsoleColor.White, ConsoleColor.Black, true);

        if (!IsInScreen(x, y))
            return parsingInf;

        // Reads the grid last drawn into, so the result reflects the most recent frame, or the
        // frame in progress when called during rendering.
        char symbol = ConsoleBuffers[LastBufferIndex].Symbols[y, x];
        return Globals.ParsingMap.GetValueOrDefault(symbol, parsingInf);
    }

    public static bool IsInScreen(int x, int y)
    {
        // Lower bounds are inclusive and upper exclusive, so (150, 0) is off screen.
        return x >= 0 && y >= 0 && x < BufferWidth && y < BufferHeight;
    }
}
