// The obfuscator's call proxies (stubs/Obfuscator, CallProxies) are called without their class
// name, so they are brought into scope for the whole assembly.
global using static CallProxies;
