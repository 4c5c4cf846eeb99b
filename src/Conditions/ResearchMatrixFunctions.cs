using DataSet;

namespace Conditions
{
    /// <summary>
    /// A research node's function string (ResearchMatrixSet.GetFunction, one per level) names the
    /// public method here that runs when the node is developed; arg holds the node. Like
    /// coreEventClassBase, a missing name does nothing and gives -1.
    /// </summary>
    public class ResearchMatrixFunctions : coreEventClassBase
    {
        public override int callFunction(string name, object[] arg, object[] option)
        {
            return execFunction(name, arg);
        }

        /// <summary>Raises the node one level.</summary>
        public int LevelUp(ResearchMatrixSet data)
        {
            data.level++;
            return 0;
        }

        /// <summary>
        /// Hires the unit this level opens (into the barrack chosen on the research screen), then
        /// raises the node one level.
        /// </summary>
        public int UnitOpen(ResearchMatrixSet data)
        {
            UnitData unit = data.GetUnit(data.level);
            if (unit != null) {
                unit.barrack = _userData.defaultScreenSet.toBarrack;
                unit.standby = 0;
                unit.isResearch = true;
            }
            return LevelUp(data);
        }
    }
}
