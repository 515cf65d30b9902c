/*
 * A concrete model keyed by its own type, adding a Name property that is saved along with its UID.
 */
using ActiveStore;

public class Fuckee : ASModel<Fuckee>,ITest{

    public Fuckee(){
        
    }

    public string Name{ get; set;}
	
	public override string ToString ()
	{
		return string.Format ("[Fuckee: ID={0}, Name={1}]",UID,Name);
	}
}
