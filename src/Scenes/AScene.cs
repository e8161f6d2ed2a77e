using Game.Entities;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Game.Scenes
{
    /// <summary>
    /// Base of every scene: holds the scene's entities, renders and ticks them in spawn order.
    /// </summary>
    public abstract class AScene
    {
        private readonly List<AEntity> _entities = new();

        public T SpawnEntity<T>() where T : AEntity
        {
            T entity = Activator.CreateInstance<T>();
            entity.Owner = this;
            _entities.Add(entity);
            entity.OnInitialize();
            return entity;
        }

        public void RemoveEntity(AEntity entity)
        {
            _entities.Remove(entity);
            entity.OnDestroy();
        }

        public T? FindEntity<T>() where T : AEntity
        {
            return _entities.OfType<T>().FirstOrDefault();
        }

        public virtual void OnInitialize()
        {

        }

        public virtual void RenderTick()
        {
            foreach (AEntity entity in _entities)
                entity.RenderTick();
        }

        public virtual void FixedTick()
        {
            foreach (AEntity entity in _entities)
                entity.FixedTick();
        }

        /// <summary>
        /// Called by the game manager each frame: the scene's own Tick first, then each entity's.
        /// </summary>
        public void Internal_Tick()
        {
            Tick();
            foreach (AEntity entity in _entities)
                entity.Tick();
        }

        protected virtual void Tick()
        {

        }
    }
}
