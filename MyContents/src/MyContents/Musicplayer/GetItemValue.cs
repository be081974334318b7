/*
 * Item query made of an agent, item index, field name and an integer value.
 */
namespace MyContents.Musicplayer
{
	public struct GetItemValue
	{
        public int param_agent;
        public int param_index;
        public string param_field;
        public int param_value;
    }
}
