/*
 * Scope choice: all projects, the whole current project, or a specific item in it.
 */
namespace ObvoNo.ConnectUs.Core.Interface.ValueObject.Configuration
{
    public enum ConfigurationDataTypeEnum
    {
        AllProjects = 0,
        AllCurrentProject = 1,
        SpecificCurrentProject = 2
    }
}
