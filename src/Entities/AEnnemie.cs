/*
 * Defines a combat enemy with health, attack, defense, an ASCII art file and a console color, plus
 * two factory methods that build the preset foes AMovableEntity picks when the player steps onto
 * ';' or ':'. A hit loses the enemy's defense but always deals at least 1, and health is clamped
 * at zero so IsDead can report death. On the map it draws as its Symbol, ';' unless SetSymbol
 * replaces it.
 */
using Game.Managers;
using System;
using System.IO;
using System.Numerics;

namespace Game.Entities;

public class AEnnemie : AEntity
{
    public int Health { get; set; }
    public int MaxHealth { get; private set; }
    public int Attack { get; private set; }
    public int Defense { get; private set; }
    public string AsciiArtFileName { get; private set; }
    public ConsoleColor Color { get; private set; }
    public string Symbol { get; private set; } = ";";

    public AEnnemie()
    {
        Name = "Ennemi Inconnu";
        Health = 100;
        MaxHealth = 100;
        Attack = 10;
        Defense = 5;
        // The factories override these defaults through object initializers, which run after this
        // constructor.
        AsciiArtFileName = "Files/ascii-art-6.txt";
        Color = ConsoleColor.Red;
    }

    // Factory methods pour créer des ennemis prédéfinis
    public static AEnnemie CreateEnnemi1()
    {
        return new AEnnemie
        {
            Name = "Fati",
            Health = 80,
            MaxHealth = 80,
            Attack = 12,
            Defense = 5,
            AsciiArtFileName = "Files/ascii-art-6.txt",
            Color = ConsoleColor.Red
        };
    }

    public static AEnnemie CreateEnnemi2()
    {
        return new AEnnemie
        {
            Name = "Les baceux",
            Health = 120,
            MaxHealth = 120,
            Attack = 15,
            Defense = 8,
            AsciiArtFileName = "Files/ascii-art-7.txt",
            Color = ConsoleColor.DarkRed
        };
    }

    public string[] GetAsciiArtLines()
    {
        // A missing file gives a one-line placeholder instead of an exception.
        if (File.Exists(AsciiArtFileName))
        {
            return File.ReadAllLines(AsciiArtFileName);
        }
        return new[] { "[ ENNEMI ]" };
    }

    public void TakeDamage(int damage)
    {
        // For example, damage 12 against Defense 8 deals 4, and damage 5 against Defense 8 still
        // deals 1.
        int actualDamage = Math.Max(1, damage - Defense);
        Health -= actualDamage;
        // Health never goes below 0, so IsDead is true exactly when it reaches 0.
        if (Health < 0) Health = 0;
    }

    public bool IsDead() => Health <= 0;
    
    public void SetSymbol(string symbol)
    {
        Symbol = symbol;
    }
    
    protected override string RenderString()
    {
        return Symbol;
    }
}
