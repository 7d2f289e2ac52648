/*
 * Stand-in for the platform SDK (not served): an engine that holds its own entities (LPR units,
 * roles) and plate reads, with the report, entity, request and security managers that the
 * plug-in reaches through it. An entity is found by its guid at once; listed by type, only the
 * entities that a configuration query has loaded into the engine's cache come back.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Genetec.Sdk.Entities;
using Genetec.Sdk.WeakEventManagers;
using Genetec.Sdk.Workflows;

namespace Genetec.Sdk
{
    public interface IEngine
    {
        event EventHandler<EventReceivedEventArgs> EventReceived;

        event EventHandler<EntitiesAddedEventArgs> EntitiesAdded;

        bool IsConnected { get; }

        ReportManager ReportManager { get; }

        EntityManager EntityManager { get; }

        RequestManager RequestManager { get; }

        SecurityManager SecurityManager { get; }

        Entity GetEntity(Guid guid);

        IList<Entity> GetEntities(EntityType entityType);
    }

    /// <summary>One plate read as the engine stores it.</summary>
    public sealed class PlateRead
    {
        public Guid ReadId { get; set; }

        public string Plate { get; set; }

        public Guid UnitId { get; set; }

        public DateTime TimestampUtc { get; set; }

        public string PlateState { get; set; }

        public string AttributesXml { get; set; }

        public byte[] ContextImage { get; set; }

        public byte[] PlateImage { get; set; }
    }

    public sealed class Engine : IEngine, INotifyEntityInvalidated, INotifyEntityRemoved
    {
        private readonly ConcurrentDictionary<Guid, Entity> _entities = new ConcurrentDictionary<Guid, Entity>();
        private readonly ConcurrentDictionary<Guid, Entity> _cache = new ConcurrentDictionary<Guid, Entity>();
        private readonly ConcurrentQueue<PlateRead> _reads = new ConcurrentQueue<PlateRead>();

        public Engine()
        {
            ReportManager = new ReportManager(this);
            EntityManager = new EntityManager(this);
        }

#pragma warning disable CS0067 // The stand-in never raises these; the plug-in only subscribes.
        public event EventHandler<EventReceivedEventArgs> EventReceived;

        public event EventHandler<EntitiesInvalidatedEventArgs> EntitiesInvalidated;

        public event EventHandler<EntitiesRemovedEventArgs> EntitiesRemoved;
#pragma warning restore CS0067

        public event EventHandler<EntitiesAddedEventArgs> EntitiesAdded;

        public bool IsConnected => true;

        public ReportManager ReportManager { get; }

        public EntityManager EntityManager { get; }

        public RequestManager RequestManager { get; } = new RequestManager();

        public SecurityManager SecurityManager { get; } = new SecurityManager();

        internal IEnumerable<Entity> Entities => _entities.Values;

        internal IEnumerable<PlateRead> Reads => _reads;

        public void AddEntity(Entity entity)
        {
            _entities[entity.Guid] = entity;
            EntitiesAdded?.Invoke(this, new EntitiesAddedEventArgs());
        }

        internal void Cache(Entity entity) => _cache[entity.Guid] = entity;

        public void AddRead(PlateRead read)
        {
            _reads.Enqueue(read);
        }

        public Entity GetEntity(Guid guid)
        {
            return _entities.TryGetValue(guid, out var entity) ? entity : null;
        }

        public IList<Entity> GetEntities(EntityType entityType)
        {
            return _cache.Values.Where(entity => entity.EntityType == entityType).ToList();
        }
    }

    public sealed class EntityManager
    {
        private readonly IEngine _engine;

        internal EntityManager(IEngine engine)
        {
            _engine = engine;
        }

        public IList<Entity> GetEntities(EntityType entityType) => _engine.GetEntities(entityType);
    }

    public sealed class SecurityManager
    {
        /// <summary>The stand-in's user is the platform's administrator and holds every privilege.</summary>
        public bool IsPrivilegeGranted(SdkPrivilege privilege) => true;
    }
}
