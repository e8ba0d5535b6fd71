/*
 * Scope of configuration data: all projects, everything in the current project, or specific
 * current-project data.
 */
namespace ObvoNo.Map4Connect.Interface.ValueObject.Configuration
{
    public enum ConfigurationDataTypeEnum
    {
        AllProjects = 0,
        AllCurrentProject = 1,
        SpecificCurrentProject = 2
    }
}
