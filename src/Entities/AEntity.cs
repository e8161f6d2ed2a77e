/*
 * Base of every scene object: each instance gets an ID from a shared counter, a name, a grid
 * position and its owning scene, plus empty virtual hooks for initialization, destruction and the
 * frame and fixed-rate ticks. Rendering writes RenderString at the entity's position into the
 * window buffer. Destroy and SpawnEntity forward to Owner, so Owner must be set first.
 */
using Game.Managers;
using Game.Scenes;
using System.Numerics;

namespace Game.Entities;

public class AEntity
{
    private static int GlobalID;
    /// <summary>
    /// The counter is shared by every entity type, so the first entity created gets 0 and each
    /// later one the next number.
    /// </summary>
    public int ID { get; set; } = GlobalID++;
    public string Name { get; set; } = "None";

    // where is it ?
    public Vector2 Position { get; set; } = Vector2.Zero;

    // this is for rendering (creating)
    public AScene? Owner { get; set; }

    public virtual void OnInitialize()
    {

    }

    public virtual void OnDestroy()
    {

    }

    public virtual void RenderTick()
    {
        // The casts truncate the float coordinates toward zero.
        AWindowManager.AddStringToBuffer((int)Position.X, (int)Position.Y, RenderString());
    }

    public virtual void Tick()
    {

    }

    public virtual void FixedTick()
    {

    }

    protected virtual string RenderString()  // Simple to String
    {
        return ";";
    }

    // Destroy The Entity
    public void Destroy()
    {
        Owner!.RemoveEntity(this);
    }

    protected T SpawnEntity<T>() where T : AEntity
    {
        return Owner!.SpawnEntity<T>();
    }
}
