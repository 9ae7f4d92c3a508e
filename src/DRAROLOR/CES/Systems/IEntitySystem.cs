/*
 * A system that decides whether to process and which entity indices interest it.
 */
namespace com.lordazo.DRAROLOR.CES.Systems
{
    public interface IEntitySystem
    {
        void Process();
        bool CheckProcessing();
        bool Interests(int entityIndex);

        void ProcessEntities(int entitiesCount);
    }
}
