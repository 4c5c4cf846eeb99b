namespace Conditions
{
    /// <summary>
    /// Which research pages may be opened: page n opens at research level n + 1 (ten lab exp a
    /// level, as the level shown on the research screen), so page 0 is always open.
    /// </summary>
    public class ResearchMatrixConditions
    {
        public bool GetConditions(int page)
        {
            return GameDatas.Instance.userData.forceData.labExp / 10 >= page;
        }
    }
}
