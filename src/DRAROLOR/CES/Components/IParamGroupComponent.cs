using com.lordazo.DRAROLOR.CES.Model;

namespace com.lordazo.DRAROLOR.CES.Components
{
    /// <summary>
    /// A component that reads the parameter groups of its description.
    /// </summary>
    public interface IParamGroupComponent
    {
        void SetupParamGroups(ParametersGroupSL[] groups);
    }
}
