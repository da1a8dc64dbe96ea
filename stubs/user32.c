/*
 * Stand-in for user32's BeginPaint and EndPaint, which the WebView2 WinForms control calls on
 * WM_PAINT and which Mono lacks. BeginPaint validates the window's update region through Mono's
 * own XplatUI.PaintEventStart and PaintEventEnd, so that no WM_PAINT follows; EndPaint has
 * nothing left to do.
 */
typedef struct { int msg; void *hwnd, *lParam, *wParam, *result; } Message;
void *mono_image_loaded(const char *name);
void *mono_class_from_name(void *image, const char *space, const char *name);
void *mono_class_get_method_from_name(void *klass, const char *name, int count);
void *mono_runtime_invoke(void *method, void *obj, void **params, void **exc);

void *BeginPaint(void *hwnd, void *paint) {
	void *xplat = mono_class_from_name(mono_image_loaded("System.Windows.Forms"), "System.Windows.Forms", "XplatUI");
	Message msg = { 0x000F, hwnd };
	char client = 1;
	void *args[] = { &msg, &hwnd, &client, 0 };
	args[3] = mono_runtime_invoke(mono_class_get_method_from_name(xplat, "PaintEventStart", 3), 0, args, 0);
	mono_runtime_invoke(mono_class_get_method_from_name(xplat, "PaintEventEnd", 4), 0, args, 0);
	return hwnd;
}

int EndPaint(void *hwnd, void *paint) {
	return 1;
}
