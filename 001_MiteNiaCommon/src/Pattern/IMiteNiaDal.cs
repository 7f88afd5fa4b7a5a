/*
 * Contract for data-access classes whose connection string is set after construction.
 */
namespace MiteNia.Common.Pattern
{
    public interface IMiteNiaDal 
    {
        void SetConnectionString(string connectionString);
    }
}
