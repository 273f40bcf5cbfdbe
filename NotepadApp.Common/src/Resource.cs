/*
 * Subclasses the build-generated Android resource class and adds no members.
 */
namespace NotepadApp.Common
{
    public class Resource : _Microsoft.Android.Resource.Designer.Resource
    {
        public Resource()
        {

        }
    }
}
