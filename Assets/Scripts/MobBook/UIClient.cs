/*
 * Starts the mob book: builds the operations and window factory and resets the connection counter.
 * Then, in the callback given to the mob list's UpdateStart, it builds the field, race and element
 * lists and opens the menu.
 */
using System;

namespace MobBook {
    public class UIClient {
        public void Start(Action dst) {
            Operations operations = new Operations();
            operations.CreateOperations(new OperationFactory());
            UIFactory factory = new UIFactory(dst);
            factory.operations = operations;

            ConnectCounter.GetInstance().ResetCount();
            operations.mob_list_acquisition.UpdateStart(() => {
                operations.field_list_acquisition.Update();
                operations.race_list_acquisition.Update();
                operations.element_list_acquisition.Update();

                factory.CreateMenuWindow();
            });
        }
    }
}
