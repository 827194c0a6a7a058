namespace BrisaRix.Portal.Client
{
    public partial class MitreAttackCollection
    {
        private void InitializeTactics()
        {
        }
    }
}
