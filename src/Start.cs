// Starts the program by running _SmallBasicProgram._Main once.
_SmallBasicProgram._Main();
