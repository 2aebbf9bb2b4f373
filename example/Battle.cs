public partial class Host
{
	void Fire( string[] args ) { throw new System.NotImplementedException("[battle]"); }
}
