/*
 * Contract for writing user action log entries by category, with an optional subcategory and name.
 */
namespace Evritra.Portal.Log
{
    public interface IUserActionLogger
    {
        void WriteLog(string category, string text);

        void WriteLog(string category, string subCategory, string text);

        void WriteLog(string category, string subCategory, string name, string text);
    }
}
