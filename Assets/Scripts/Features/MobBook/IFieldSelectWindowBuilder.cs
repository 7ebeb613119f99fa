/*
 * Declares CreateWindow, GetWindow and setters for a FieldSelectWindow's fields and commands.
 */
namespace MobBook
{
	public interface IFieldSelectWindowBuilder
	{
		void CreateWindow();
		FieldSelectWindow GetWindow();
		void SetBackButtonCommand();
		void SetFieldBarCommand();
		void SetFields();
	}
}
