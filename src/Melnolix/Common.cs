/*
 * Two static singleton holders: Common creates its instance on the first read of Inst, and
 * Singleton creates its instance when the type is first used.
 */
namespace Melnolix
{
    public abstract class Common<T> where T : class , new()
    {
        protected Common(){}
        public static T Inst
        {
            get
            {
                // For a class T, default(T) is null, so only the first read creates the instance.
                if (msInstance == default(T))
                {
                    msInstance = new T();
                }
                return msInstance;
            }
        }

        private static T msInstance = default(T);
    }
}

public class Singleton<T>
{
    protected Singleton()
    {
        
    }
    protected static readonly T ms_instance = System.Activator.CreateInstance<T>();
    public static T Inst
    {
        get
        {
            return ms_instance;
        }
    }
}
