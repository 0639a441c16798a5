/*
 * Holds one shared instance of each step class and of the settings in static fields, created when
 * Global is first used. Every reader of Global.Settings therefore sees the same object.
 */
namespace CodeGenerator
{
    public static class Global
    {
        public static Step1 Step1 = new Step1();
        public static Step2 Step2 = new Step2();
        public static Step3 Step3 = new Step3();
        public static Step4 Step4 = new Step4();
        public static Step5 Step5 = new Step5();
        public static Step6 Step6 = new Step6();
        public static Step7 Step7 = new Step7();
        public static CodeGeneratorSettings Settings = new CodeGeneratorSettings();
    }
}
