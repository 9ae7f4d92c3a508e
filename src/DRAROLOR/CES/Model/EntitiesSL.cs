using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace com.lordazo.DRAROLOR.CES.Model
{
    /// <summary>
    /// A named list of entity descriptions: the root of an entity resource.
    /// </summary>
    [Serializable]
    public class EntitiesSL
    {
        [XmlAttribute]
        public string name;

        [XmlArray("entities")]
        [XmlArrayItem("entity")]
        public EntitySL[] entities;

        public List<EntitySL> FilterEntities(Predicate<EntitySL> match)
        {
            return new List<EntitySL>(entities ?? new EntitySL[0]).FindAll(match);
        }

        /// <summary>
        /// The description with that name, or an empty one.
        /// </summary>
        public EntitySL GetEntityWithName(string entityName)
        {
            foreach (var entity in entities ?? new EntitySL[0])
                if (entity.name == entityName)
                    return entity;
            return new EntitySL();
        }
    }
}
